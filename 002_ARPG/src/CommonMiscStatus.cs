/*
 * Opens a shared item-detail window for a card, an item, a status entry or a bare item id, and
 * this object is kept alive across scene loads. The window component is found lazily under
 * Camera/SystemPanel and cached in a static field, so each instance shares it. When only an id is
 * given, the id is looked up first in the player's stock and then in the item-base table. If it is
 * in neither, an item-base request is sent and the id is parked in m_requestStdId. Update then
 * polls until the request finishes and opens the window only if the entry arrived.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CommonMiscStatus : MonoSingleton<CommonMiscStatus>
{
	/// <summary>
	/// Id waiting for an item-base response; 0 means nothing is pending, and while it is non-zero
	/// further id lookups are ignored.
	/// </summary>
	private int m_requestStdId = 0;
     
    // 装備アイテム用フラグ.
    private bool isHideSkill = false;

	public static MenuCommonMiscStatus mMenuCommonMiscStatus = null;

	/// <summary>
	/// Reading this also resolves and caches the window the first time it is used.
	/// </summary>
	public bool isActive {
		get {
			if(mMenuCommonMiscStatus == null) {
				GameObject go = GameObject.Find("Camera/SystemPanel");
				mMenuCommonMiscStatus = go.transform.BrutalFind("MenuCommonMiscStatus").GetComponent<MenuCommonMiscStatus>();
			}
			return mMenuCommonMiscStatus.IsOpen;
		}
	}

	void Awake() {
		Dorbetor.Scene.DontDestroyOnLoad(this.gameObject);
	}

	void Update() {
		// Clears the pending id before opening, so a request whose entry never arrives is dropped
		// rather than retried every frame.
		if(m_requestStdId > 0 && !RequestManager.Instance.GetIsRequesting()) {
			int stdId = m_requestStdId;
			m_requestStdId = 0;
			UserStatus user = UserStatus.getInstance();
			if(user.itemBaseDict != null && user.itemBaseDict.ContainsKey(stdId)) {
				Open(stdId);
			}
		}
	}

    // カード.
    public void SetData(
        CardData cardData, 
        bool hideSkillInfo = false, 
        bool showLockIcon = false, 
        RequestManager.RequestCb winClosedCb = null, 
        CardData.STATE overridenState = CardData.STATE.NONE)
    {
        // Any direct data call cancels a pending id lookup, so a late response does not replace
        // what is now shown.
        m_requestStdId = 0;
		if(mMenuCommonMiscStatus == null) {
			GameObject go = GameObject.Find("Camera/SystemPanel");
			mMenuCommonMiscStatus = go.transform.BrutalFind("MenuCommonMiscStatus").GetComponent<MenuCommonMiscStatus>();
		}
		mMenuCommonMiscStatus.SetData(cardData, hideSkillInfo, showLockIcon, winClosedCb, overridenState);
    }
    

	// ステータス.
	public void SetData(GameData.StatusData statusData, RequestManager.RequestCb winClosedCb = null) {
		// Only the id, name and info text are carried over; the status is shown through the item
		// path.
		ItemData data = new ItemData();
		data.stdId = statusData.stdId;
		data.name = statusData.name;
		data.flavorText = statusData.info;
		this.SetData (data, winClosedCb);
	}
    
    // アイテム.
    public void SetData(ItemData itemData, RequestManager.RequestCb winClosedCb = null) {
        m_requestStdId = 0;
		if(mMenuCommonMiscStatus == null) {
			GameObject go = GameObject.Find("Camera/SystemPanel");
			mMenuCommonMiscStatus = go.transform.BrutalFind("MenuCommonMiscStatus").GetComponent<MenuCommonMiscStatus>();
		}
		mMenuCommonMiscStatus.SetData(itemData, winClosedCb);
    }
    
    //ステータス用
    public void SetData(int _stdId, RequestManager.RequestCb winClosedCb = null)
    {
        // Only one id lookup can be pending at a time.
        if (m_requestStdId > 0)		return;
        
        UserStatus user = UserStatus.getInstance();
        // An owned stock entry wins over the item-base table.
        if (user.itemStock != null && user.itemStock.ContainsKey(_stdId))
        {
            SetData(user.itemStock[_stdId], winClosedCb);
            return;
        }
        
        m_requestStdId = 0;
        // For a missing table or id, the request is sent here and the window opens later from
        // Update.
        if (user.itemBaseDict == null || !user.itemBaseDict.ContainsKey(_stdId))
        {
            m_requestStdId = _stdId;
            
            List<int> list = new List<int>();
            list.Add(m_requestStdId);
			RequestManager.Instance.RequestItemBase(list, true);
            return;
        }
        
        Open(_stdId, winClosedCb);
    }
    
    /// <summary>
    /// Requires _stdId to be present in itemBaseDict. The card, status or item branch is picked by
    /// the entry's type, and the slide sound plays after the window data is set.
    /// </summary>
    void Open(int _stdId, RequestManager.RequestCb winClosedCb = null)
    {
        UserStatus user = UserStatus.getInstance();
        GameData.ItemBase itemBase = user.itemBaseDict[_stdId];
        if (itemBase.type == GameData.ItemBase.Type.CARD)
        {
            SetData(itemBase.card, isHideSkill, winClosedCb:winClosedCb);
        }
        else if(itemBase.type == GameData.ItemBase.Type.STATUS)
        {
            SetData(itemBase.status, winClosedCb);
        }else {
            SetData(itemBase.item, winClosedCb);
        }
        SoundManager.GetInstance().PlayOneShot("Sound/SeMenu/menu_window_slide01", 1f, 1f);
    }
}
