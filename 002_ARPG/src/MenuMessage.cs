/*
 * Runs the message inbox as a step machine that Update advances each frame. CONNECT waits until no
 * request is pending, then copies and sorts the user's message heads and shows them in the list.
 * LIST waits for a cursor click and requests that message's body. REQ_BODY waits for the reply
 * before opening the info view, and INFO waits for the view to close and for requests to finish
 * before returning to CONNECT to re-sort. SetEnd closes both sub-views; END updates the home badge
 * count, then deactivates the object once no request is pending.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuMessage : Base 
{
	public MenuMessageList m_list;
	public MenuMessageInfo m_info;

	/// <summary>
	/// Sorted copy of the user's heads; list cursor ids are indices into it.
	/// </summary>
	List<MessageData.Head> m_headList;

	// ステップ.
	private enum STEP
	{
		NO = 0,
		CONNECT,
		LIST,
		REQ_BODY,
		INFO,
		END,

		MAX
	}
	// 現在のステップ.
	private STEP m_step;
	
	// 一つ手前のステップ.
	private STEP m_stepHis = STEP.MAX;
	
	// 更新関数
	private void Update()
	{
		//処理が変わっていたらアニメを開始、この間、Updateの流れを操作する.
		if(m_step != m_stepHis)
		{
			//アニメ1つ前を設定する.
			m_stepHis = m_step;
			
			switch(m_step)
			{
			case STEP.LIST:
				m_list.gameObject.SetActive(true);
				// The list is rebuilt on every entry to LIST, including each return from INFO.
				m_list.SetList(m_headList);
				break;
			case STEP.END:
				// 設定反映
				UpdateHomeBadge();
				break;
			}
		}
		
		//処理完了で新しいアニメに移る
		switch(m_step)
		{
		case STEP.NO:
			// 初回
			m_step = STEP.CONNECT;
			break;
		case STEP.CONNECT:
			if (!MonoSingleton<RequestManager>.GetInstance().GetIsRequesting())
			{
				DistributeMessage();
				m_step = STEP.LIST;

				Singleton<LocalSaveData>.GetInstance().SetSeqTutFlag(GameData.SEQ_TUTORIAL_FLAG.SHOW_MESSAGE);
			}
			break;
		case STEP.LIST:
			// selectedId is written by a cursor click; -1 means nothing is selected.
			if (m_list.selectedId >= 0)
			{
				MonoSingleton<RequestManager>.GetInstance().RequestMessageBody(m_headList[m_list.selectedId].id, true);
				m_step = STEP.REQ_BODY;
				
				Singleton<LocalSaveData>.GetInstance().SetSeqTutFlag(GameData.SEQ_TUTORIAL_FLAG.PLAY_MESSAGE);
			}
			break;
		case STEP.REQ_BODY:
			if (!MonoSingleton<RequestManager>.GetInstance().GetIsRequesting())
			{
				m_info.SetInfo(m_headList[m_list.selectedId]);
				// Marked accepted locally, and the selection is reset so LIST does not request the
				// same body again.
				m_headList[m_list.selectedId].state = MessageData.State.Accept;
				m_list.selectedId = -1;
				m_step = STEP.INFO;
			}
			break;
		case STEP.INFO:
			if (m_info.isEnd)
			{
				// Also waits for requests sent from the info view, such as a delete.
				if ( !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting() )
				{
					m_step = STEP.CONNECT;
				}
			}
			break;
		case STEP.END:
			// 通信が終わったか?
			if ( !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting() ){
				gameObject.SetActive (false);
				m_step = STEP.NO;
			}
			break;
		}
	}

	public bool isEnd{get{return m_step == STEP.END;}}

	// 開始
	public void SetBegin()
	{
		gameObject.SetActive(true);
		m_step = STEP.CONNECT;
	}

	// 終了
	public void SetEnd()
	{
		m_list.SetClose();
		m_info.SetClose();

		m_step = STEP.END;
	}




	private void Awake()
	{
		m_list.gameObject.SetActive(false);
		m_info.gameObject.SetActive(false);
	}

	//! サーバーに配信情報問い合わせやソート.
	private void DistributeMessage()
	{
		// Copied into a new list so that sorting does not reorder UserStatus.messageHeads.
		m_headList = new List<MessageData.Head>();
		UserStatus userStatus = Singleton<UserStatus>.GetInstance();
		for(int i=0; i<userStatus.messageHeads.Count; i++)
		{
			m_headList.Add(userStatus.messageHeads[i]);
		}
		m_headList.Sort(SortMessage);
	}

	private static int SortMessage(MessageData.Head _a, MessageData.Head _b)
	{
		// Unread heads sort before read ones; for example a unread and b read returns -1, so a
		// comes first.
		if(_a.isReaded != _b.isReaded)
		{
			if(_a.isReaded)
			{
				return 1;
			}
			return -1;
		}
		// Among heads with the same read state, those with rewardAccepted set come first.
		if(_a.rewardAccepted != _b.rewardAccepted)
		{
			if(_a.rewardAccepted)
			{
				return -1;
			}
			return 1;
		}
		// Then older receiveTime first, since a smaller time gives a negative result.
		return (int)(_a.receiveTime - _b.receiveTime);
	}

	//! メニューバーの数字を反映.
	private void UpdateHomeBadge()
	{
		// 受取拒否数のカウント.
		int num = 0;
		// Counts heads whose reward is not yet accepted and writes that count to the home badge.
		for(int i=0; i<m_headList.Count; i++)
		{
			if(!m_headList[i].rewardAccepted)
			{
				num++;
			}
		}
		Singleton<UserStatus>.GetInstance().playerHomeBatch.nbMessage = num;
	}

	//! ダミーデータ.
	private List<MessageData.Head> GetDummyMessageHeads()
	{
		List<MessageData.Head> headList = new List<MessageData.Head>();
		// Builds 100 heads with receive times 100 apart; heads with even index get the Accept
		// state.
		for(int i=0; i<100; i++)
		{
			MessageData.Head head = new MessageData.Head();
			head.id = (i + 1).ToString();
			head.type = MessageData.TYPE.GHOST;
			head.from = "SYSTEM";
			head.title = "ゴーストサポート履歴" + i;
			head.receiveTime = Singleton<UserStatus>.GetInstance().playerBasic.now() - 10000 - i * 100;
			head.limitTime = Singleton<UserStatus>.GetInstance().playerBasic.now() + 10000;
			head.state = (i % 2 == 0) ? MessageData.State.Accept : 0;
			head.rewardStdId = StdId.GACHA_POINT;
			head.rewardNum = 60;
			headList.Add(head);
		}
		return headList;
	}

	private void SetDummyMessageBody(string _id)
	{
		UserStatus userStatus = Singleton<UserStatus>.GetInstance();
		if(userStatus.messageBodies == null)
		{
			userStatus.messageBodies = new Dictionary<string, MessageData.Body>();
		}
		MessageData.Body body = new MessageData.Body();
		body.id = _id;
		body.canDelete = true;
		body.body = "いつも『聖なる霊が宿る剣』をご利用いただきありがとうございます。" +
			"[br]次回のメンテナンスは、下記の日程で行います。" +
				"[br][br]【日程】[br]2013年7月18日（木）　15:00～16:00" +
				"[br][br]【メンテナンスの目的】[br]・定期的なシステムメンテナンス" +
				"[br][br][br][br][br][br][br][br][br]0[br][br]";
		body.rewardStdId = StdId.GACHA_POINT;
		body.rewardNum = 100;
		// Replaces an existing body under the same id or adds a new one.
		if(userStatus.messageBodies.ContainsKey(_id))
		{
			userStatus.messageBodies[_id] = body;
		}
		else
		{
			userStatus.messageBodies.Add(_id, body);
		}
	}
}
