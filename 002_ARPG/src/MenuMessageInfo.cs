/*
 * Shows one message body and reports through isEnd whether it is closed. SetInfo reads the body
 * from UserStatus.messageBodies, which must already hold that id, and pushes a keyboard/gamepad
 * handler that presses the OK button. SetClose and SetDelete both end through SetEnd, which
 * removes that handler and hides the view.
 */
using UnityEngine;

public class MenuMessageInfo : Base
{
	public UILabel m_title;
	public UILabel m_time;
	public UILabel m_info;
	public GameObject m_goFrame;
	public GameObject m_goBtnDelete;
	public GameObject m_goBtnOk;

	MessageData.Head m_head;

	bool m_isOpen;
	
	//定数
	private readonly float REFLESH_TIME = 1.0f;
	//インターバル処理
	private float m_refleshTime;

	private void Update()
	{
		// Toggles the body label off and on once per second; the first toggle comes 0.15 s after
		// SetInfo.
		m_refleshTime -= Time.deltaTime;
		
		if(m_refleshTime <= 0.0f)
		{
			m_refleshTime = REFLESH_TIME;
			
			m_info.gameObject.SetActive(false);
			m_info.gameObject.SetActive(true);
		}
	}

	//! 閲覧終了状況.
	public bool isEnd{
		get{ 
			return !m_isOpen;
		}
	}

	public void SetInfo(MessageData.Head _head)
	{
		m_head = _head;

		// The dictionary indexer throws if the body for this id has not been stored.
		var body = Singleton<UserStatus>.GetInstance().messageBodies[_head.id];

		m_title.text = _head.title;
		m_info.text = Utility.ConvMesString(body.body, false);
		m_time.text = Utility.GetElapTime(_head.receiveTime);

		// 削除可能？.
		m_goBtnDelete.SetActive(body.canDelete);

		// 反映
		gameObject.SetActive(true);

		m_refleshTime = 0.15f;

		m_isOpen = true;

		KeyboardGamepad.Event cbFunc = new KeyboardGamepad.Event();
		cbFunc.mSelectBtnCb = SetCloseCode;
		KeyboardGamepad.push(cbFunc);
	}

	void SetCloseCode()
	{
		// Routes the gamepad select button to the OK button's OnClick.
		m_goBtnOk.SendMessage("OnClick");
	}

	public void SetClose()
	{
		if(m_isOpen)
		{
			SetEnd();
		}
	}

	public void SetDelete()
	{
		if(m_isOpen)
		{
			MonoSingleton<RequestManager>.GetInstance().RequestOrderDeleteMessage(m_head.id, true);
			// Sends the delete request and drops the head from the local list at once; MenuMessage
			// waits for the request before leaving INFO.
			Singleton<UserStatus>.GetInstance().messageHeads.Remove(m_head);
			SetEnd();
		}
	}

	void SetEnd()
	{
		KeyboardGamepad.removeEventContainsCb(SetCloseCode);

		m_isOpen = false;
		gameObject.SetActive(false);
	}
}
