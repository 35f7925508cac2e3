/*
 * Draws one row of the message list and reports clicks on it. SetData places the row by its list
 * index and fills the title, the new mark and the elapsed time. OnClick writes that index into the
 * owning list's selectedId, which MenuMessage polls.
 */
using UnityEngine;
public class MenuMessageCursor : MenuBase 
{
	public UILabel m_title;
	public UILabel m_time;
	public GameObject m_goNew;

	MenuMessageList m_list;

	// 開始位置.
	private Vector3 m_openPos;

	// 残り時間.
	private int m_remainTime;

	// 開く.
	private TweenPosition	m_openAnim;

	// リストID
	private int m_id = -1;

	// ポジション変更
	public static readonly float CURSOR_POS_SPAN = 100.0f;
	private readonly float CURSOR_POS_OFS = 200.0f;

	private readonly int REWARD_WIDE_WIDTH = 447;
	

	private void Update()
	{
	}

	public void SetData (int _id, MessageData.Head _head, MenuMessageList _list)
	{
		// ポジション初期化.
		transform.localPosition = new Vector3(0.0f, CURSOR_POS_OFS - CURSOR_POS_SPAN * _id, 0.0f);
		transform.localRotation = Quaternion.Euler(Vector3.zero);
		transform.localScale = Vector3.one;

		m_openPos = transform.localPosition;

		m_list = _list;	// 存在情報.

		// 今回のメッセージ情報反映　とりあえず消えてるのを表示.
		gameObject.SetActive(true);

		m_id = _id;
		
		m_title.text = _head.title;
		
		// The new mark shows only while the message is unread and its reward is not accepted.
		m_goNew.SetActive(!_head.isReaded && !_head.rewardAccepted);
		
		m_time.text = Utility.GetElapTime(_head.receiveTime) + "前";
	}

	public void OnClick()
	{
		// Clicks before the first SetData are ignored.
		if(m_list == null)
		{
			return;
		}
		m_list.selectedId = m_id;
	}
}
