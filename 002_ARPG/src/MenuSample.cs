/*
 * A menu template that fades its ItemList child. SetEnd fades it out over 0.5 s, and when the
 * tween finishes EventSetActiveFalse resets the state, prepares the fade-in and deactivates the
 * object.
 */
using UnityEngine;

/// <summary>
/// メニューのテンプレートを作成。
/// </summary>
public class MenuSample : MenuBase
{
    /// <summary>
    /// タイトル。
    /// </summary>
    private GameObject m_goTitle;

    /// <summary>
    /// 選択された際のアニメーション。
    /// </summary>
    private TweenAlpha m_endAnim;

    /// <summary>
    /// Start関数。
    /// </summary>
    private void Start()
    {
        // ItemList must exist, or this throws.
        m_goTitle = transform.Find("ItemList").gameObject;
    }
    
    /// <summary>
    /// 更新関数。
    /// </summary>
    private void Update()
    {
        
    }

	/// <summary>
	/// Starts the fade-out; the object is deactivated only when the tween finishes.
	/// </summary>
	public void SetEnd()
	{
		SetEndAnim();
	}
	
	
    #region アニメーション関数。

    /// <summary>
    /// 開始アニメーションを設定。
    /// </summary>
    private void SetBeginAnim()
    {
        SetTweenAlpha(m_goTitle, ref m_endAnim, 0.0f, 1.0f, 0.5f, UITweener.Method.EaseIn);
    }

    /// <summary>
    /// 終了アニメーションを設定。
    /// </summary>
    private void SetEndAnim()
    {
        SetTweenAlpha(m_goTitle, ref m_endAnim, 1.0f, 0.0f, 0.5f, UITweener.Method.EaseIn);
        EventDelegate evDlg = new EventDelegate();
        // Bound by the method name string, so renaming EventSetActiveFalse requires changing this
        // string.
        evDlg.Set(this, "EventSetActiveFalse");
        m_endAnim.onFinished.Add(evDlg);
    }

    #endregion
	
    #region イベント。

    /// <summary>
    /// 非アクティブ化の処理。
    /// SetActiveで非アクティブなるのでイベントから呼び出す。
    /// </summary>
    public void EventSetActiveFalse()
    {
        Dorbetor.Log.d(name+": Set Active false.");
        m_isDecide = false;
        m_endAnim = null;
        // The fade-in is stored in m_endAnim before deactivation, ready for the next activation.
        SetBeginAnim();
        gameObject.SetActive(false);
    }
    #endregion
}
