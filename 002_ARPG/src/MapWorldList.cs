/*
 * Builds and animates the horizontal world-selection list on the map. SetData destroys any
 * previous items, creates one item per player world with id 90 or lower, highest id first, and
 * slides the parent in; OnEnable repeats this once items exist. Items write the chosen id into
 * selectedId, which currentWorldName reads. SetEnd slides the parent out and, when that tween
 * finishes, EventSetActiveFalse deactivates the list.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>マップのワールド選択リスト制御クラス</summary>
public class MapWorldList : MonoBhvEx
{
	// Unity上で設定しないといけないパラメータ群
	public GameObject m_prefab;
	// ワールドアイコンのプレハブをセットする

	// 画面構成のやつ
	private GameObject m_goRoot;
	private Transform m_trListRoot;
	private UIScrollView m_trListScrollView;

	private List<MapWorldTarget> m_targets;
	private TweenPosition m_beginAnim;
	private TweenPosition m_endAnim;

	/// <summary>
	/// World 1 stays selected until an item is clicked.
	/// </summary>
	private int m_selectedId = 1;
	// 選択ID

	// リストのX座標設定
	/// <summary>リストのX座標初期値</summary>
	private float TARGET_POS_OFS = -130.0f;
	/// <summary>リストのX座標間隔</summary>
	private float TARGET_POS_SPAN = 130.0f;
	

	public string currentWorldName {
		get {
			if(m_targets == null) {
				return null;
			}
			
			// Null before SetData has built items; afterwards selectedId must be a key of
			// playerWorlds.
			return global::Singleton<UserStatus>.GetInstance().playerWorlds[selectedId].title;
		}
	}
	
	public int selectedId {
		get {
			return m_selectedId;
		}
		set {
			m_selectedId = value;
		}
	}
	
	protected override void OnInit()
	{
		
	}
	//**********************************************************************
	/// <summary>継承した場合Startの代わりにこれが呼び出されます</summary>
	protected override void LateInit()
	{
		if(m_prefab == null) {
			Dorbetor.Log.e("Item prefab is not setting.");
		}

		m_goRoot = transform.parent.gameObject;
		m_trListRoot = this.transform;
		m_trListScrollView = m_trListRoot.GetComponent<UIScrollView>();
		// Removes the scene child named MapWorldTarget, so only items made by AddTarget stay under
		// the list root.
		Object.Destroy(m_trListRoot.Find("MapWorldTarget").gameObject);
	}//LateInit
	
	//**********************************************************************
	/// <summary>継承した場合OnDestroyの代わりにこれが呼び出されます</summary>
	protected override void UnLateInit()
	{
		if(m_targets != null) {
			for(int i = 0; i < m_targets.Count; i++) {
				Destroy(m_targets[i].gameObject);
			}
			m_targets = null;
		}
	}//UnLateInit

	private void OnEnable()
	{
		// Skipped on the first enable, since items exist only after SetData has run.
		if(m_targets != null) {
			SetData();
			SetBeginAnim();
		}
	}

	/// <summary>
	/// リストデータに値を入れる。
	/// </summary>
	public void SetData()
	{
		SecureInit();

		//前回分を初期化(Destroy)
		if(m_targets != null) {
			for (int i = 0; i < m_targets.Count; i++) {
				GameObject.Destroy(m_targets[i].gameObject);
			}
			m_targets = null;
		}
		m_targets = new List<MapWorldTarget>();

		List<int> worldIds = new List<int>(Singleton<UserStatus>.GetInstance().playerWorlds.Keys);
		worldIds.Sort(delegate(int a, int b){
		    // b - a sorts descending, e.g. ids 1, 3, 2 become 3, 2, 1.
		    return b - a;
		});

		foreach (int worldId in worldIds) {
			// Ids above 90 get no item.
			if (worldId <= 90) {
				AddTarget(worldId);
			}
		}

		// リストスクロールビューの中身を書き換えたのでポジションをりせと。
		m_trListScrollView.ResetPositionHack( 1.0f / 60.0f );
		
		SetBeginAnim();

		// スクロールビューはスクロールしてはならぬ設定
		gameObject.GetComponent<UIScrollView>().enabled = false;

		// スクロールビューのローカルポジションを本来小あるべきポジションに強制移動
		transform.localPosition = new Vector3(50f, 0f, 0f);
		
	}//SetData

	private void AddTarget(int _id)
	{
		if(m_prefab == null) {
			Dorbetor.Log.e("Card Prefab is not assigned.");
		}

		GameObject go = (GameObject)Instantiate(m_prefab);
		go.transform.parent = m_trListRoot;
		go.transform.localScale = new Vector3(1, 1, 1);

		// Position
		float pos_x = TARGET_POS_OFS + TARGET_POS_SPAN * m_targets.Count;
		go.transform.localPosition = new Vector3(pos_x, 0f, 0f);

		m_targets.Add( go.transform.GetSafeComponent<MapWorldTarget>() );
		m_targets[m_targets.Count-1].id = _id;
		m_targets[m_targets.Count-1].list = this;
	}//AddTarget

	void SetBeginAnim()
	{
		SetTweenPosition(m_goRoot,
						 ref m_beginAnim,
						 new Vector3(-390.0f, 400.0f, 0.0f), new Vector3(-390.0f, 150.0f, 0.0f),
						 0.5f, UITweener.Method.EaseIn);
	}//SetBeginAnim

	void SetEndAnim()
	{
		SetTweenPosition(m_goRoot,
						 ref m_endAnim,
						 new Vector3(-390.0f, 150.0f, 0.0f), new Vector3(-390.0f, 400.0f, 0.0f),
						 0.5f, UITweener.Method.EaseIn);
	}//SetEndAnim

	public void SetEnd()
	{
		// Also returns while an end tween exists, so a second call adds no further finish handler.
		if(gameObject.activeSelf == false || m_endAnim) {
			return;
		}
		SetEndAnim();
		m_endAnim.onFinished.Add( new EventDelegate(this, "EventSetActiveFalse") );
	}//SetEnd

	public void EventSetActiveFalse()
	{
		Dorbetor.Log.i(name + ": Set Active false.");
		if(m_beginAnim) {
			Destroy(m_beginAnim);
			m_beginAnim = null;
		}
		if(m_endAnim) {
			Destroy(m_endAnim);
			m_endAnim = null;
		}
		// Both tween fields are null again at this point, so a later SetEnd is not blocked.
		SetBeginAnim();
		gameObject.SetActive(false);
	}//EventSetActiveFalse
};//MapWorldList
