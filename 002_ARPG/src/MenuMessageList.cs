/*
 * Builds the scrolling message list and holds the index the user selected. SetList destroys the
 * old rows, then creates one row for each of the first seven heads, or shows the no-message label
 * when the list is empty. Each Update, UpdateList reuses those rows based on the list's own y
 * offset.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuMessageList : Base
{
	public GameObject m_prefab;
	public Transform m_trRoot;

	public UILabel m_noMessage;		// メッセージが無い場合の文言.
	
	// ステップ.
	private enum STEP
	{
		NO = 0,
		ADD_NEW,
		SELECT,
		END,
		
		MAX
	}
	STEP m_step;
	STEP m_stepHis;
	
	// カーソル.
	List<MenuMessageCursor> m_cursorList;

	// 受取リスト.
	List<MessageData.Head> m_headList;

	// 同時に存在するカーソルの数
	readonly int CURSOR_MAX = 7;

	// 選択リスト番号.
	private int m_selectedId = -1;
	public int selectedId
	{
		get
		{
			return m_selectedId;
		}
		set
		{
			m_selectedId = value;
		}
	}

	void Awake()
	{
		// Removes a template row left under the root, if there is one.
		var sel = m_trRoot.Find("MenuMessageCursor");
		if(sel != null)
		{
			Destroy(sel.gameObject);
		}
	}

	//! リスト表示開始.
	public void SetList(List<MessageData.Head> _list)
	{
		m_headList = _list;

		// 破棄
		if(m_cursorList != null){
			for(int i=0; i<m_cursorList.Count; i++){
				Destroy(m_cursorList[i].gameObject);		// とりあえず
			}
		}
		m_cursorList = new List<MenuMessageCursor>();

		if(m_headList.Count == 0)
		{
			// メッセージが無い.
			m_noMessage.parent.gameObject.SetActive(true);
			m_noMessage.text = Singleton<TextResourceManager>.GetInstance().GetTextOrg("MenuMessageNoMessage");
		}else
		{
			// 生成
			for(int i=0; i<m_headList.Count; i++)
			{
				// At most seven rows exist; later heads are reached by reusing rows while
				// scrolling.
				if(m_cursorList.Count < CURSOR_MAX)
				{
					AddCursor(i, m_headList[i]);
				}
			}

			m_noMessage.parent.gameObject.SetActive(false);
		}

		// Clears any earlier selection so MenuMessage does not act on it again.
		m_selectedId = -1;
		gameObject.SetActive(true);

		// ステップアニメーション設定.
		m_step = STEP.SELECT;
	}

	public void SetClose()
	{
		gameObject.SetActive(false);
	}

	private void AddCursor(int _id, MessageData.Head head)
	{
		GameObject instance = GameObject.Instantiate(m_prefab) as GameObject;
		instance.transform.parent = m_trRoot;

		var cursor = instance.transform.GetSafeComponent<MenuMessageCursor>();
		cursor.SetData(_id, head, this);

		m_cursorList.Add(cursor);
	}

	// カーソルを書き換えて全部動かす.
	private void UpdateList()
	{
		// とりあえず判定はY座標.
		float y = transform.localPosition.y;
		// The first shown index is the y offset divided by 100; y=250 gives 2, so rows show heads
		// 2 to 8, and a negative y is clamped to 0.
		int mini = (int)( y / MenuMessageCursor.CURSOR_POS_SPAN);
		if(mini < 0)
			mini = 0;       
		for(int i=0; i<CURSOR_MAX; i++)
		{
			if(i < m_cursorList.Count)
			{
				int index = i + mini;
				if(index < m_headList.Count)
				{
					if(!m_cursorList[i].gameObject.activeSelf)
					{
						m_cursorList[i].gameObject.SetActive(true);
					}
					// SetData also moves the row to the slot for its new index.
					m_cursorList[i].SetData(index, m_headList[index], this);
				}
				else
				{
					// Rows past the end of the list are hidden.
					m_cursorList[i].gameObject.SetActive(false);
				}
			}
		}
	}

	//! 実行.
	private void Update()
	{
		//処理が変わっていたらアニメを開始、この間、Updateの流れを操作する.
		if(m_step != m_stepHis)
		{
			//アニメ1つ前を設定する.
			m_stepHis = m_step;
			
			switch(m_step)
			{
			case STEP.NO:
				break;
			case STEP.ADD_NEW:
				// Plays a sound 0.3 s after entering ADD_NEW; SetList itself moves to SELECT.
				SoundManager.GetInstance().PlayDelayed("Sound/SeMenu/menu_dir_card02", 0.3f);
				break;
			case STEP.SELECT:
				break;
			case STEP.END:
				break;
			}
		}
		
		//処理完了で新しいアニメに移る
		switch(m_step)
		{
		case STEP.NO:
			break;
		case STEP.ADD_NEW:
			break;
		case STEP.SELECT:
			break;
		case STEP.END:
			break;
		}

		// カーソル動かす.
		UpdateList();
	}
}
