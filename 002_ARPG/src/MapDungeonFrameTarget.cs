/*
 * Handles a tap on one dungeon entry of the world map and, while a list of extra texts is
 * assigned, cycles those texts in a small frame once per second. Set must be called first to
 * supply the dungeon, its world id and the list or category component that receives the choice. A
 * tap passes through SetDecide, which can stop at the limit cover, the stamina window or a level
 * confirmation. Choosing the confirmation's first button runs SetDecide again with the level check
 * skipped.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MapDungeonFrameTarget : MenuBase
{
	public UISprite m_extFrame;
	public UILabel m_extInfo;

	bool mStpCheck = false;
	int mCurrWid = 0;
	Quest.Dungeon mDungeon;
	MapDungeonFrameList mList;
	MapDungeonCategory mCategory;
	GameObject mLimitCoverGo;
	List<string> m_extList;
	float mExtTime = 0;
	int mExtCt = 0;
	readonly float EXT_CHANGE_TIME = 1.0f;

	public bool stpCheck { set { mStpCheck = value; } }
	public List<string> extList
	{
		set{
			m_extList = value;
			// The frame is hidden when the list is null or empty, matching the early return in
			// Update.
			m_extFrame.gameObject.SetActive(m_extList != null && m_extList.Count > 0);
		}
	}

	void Start()
	{
		// SetDecide reads this cover, so a tap before Start has run has no cover to check.
		mLimitCoverGo = transform.Find("LimitCover").gameObject;
	}

	public void Set(GameObject _obj, int worldId, Quest.Dungeon dungeon)
	{
		mList = _obj.GetComponent<MapDungeonFrameList>();
		mCategory = _obj.GetComponent<MapDungeonCategory>();
		mDungeon = dungeon;
		mCurrWid = worldId;
	}
	
	public void OnClick()
	{
		SetDecide();
	}

	void SetDecide(bool _isForce=false)
	{
		// Stops only when both targets are missing; when one is present, the selection goes just
		// to that one.
		if(mList == null && mCategory == null) 
		{
			Dorbetor.Log.e("List(" + mList + ") or Category(" + mCategory + ") is not setting.");
			return;
		}

		if(mLimitCoverGo.activeSelf && mLimitCoverGo.collider.enabled) return;

		// When SetStpWindow returns true, selection stops here and the two callbacks handle what
		// follows.
		if(mStpCheck && EqSetSwitch.SetStpWindow (mDungeon, CureStpCallBack, JumpBuyCpCallBack, false)) return;

		// A forced call still passes the cover and stamina checks above.
		if(!_isForce && !CheckEnemyLv())
		{
			OpenConfirmWindow();
			return;
		}

		if(mList != null) mList.SetSelected(mCurrWid, mDungeon, false);
		if(mCategory != null) mCategory.SetSelected(mCurrWid, mDungeon);
	}

	public void CureStpCallBack(){
		MonoSingleton<RequestManager>.GetInstance().SendRecoverStpRequest (SuccessRecoverStpCallBack);
	}

	public void SuccessRecoverStpCallBack(){
		MonoSingleton<CommonWindow>.GetInstance().Open("MapCureStpComplete", null, null);
	}
	
	public void JumpBuyCpCallBack(){
		CpPurchase.StartPurchasingSomeCp(OpenBtnReturn, HideBtnReturn);
	}

	void OpenBtnReturn(){
		GameObject mapBg = GameObject.Find ("MapBg");

		if (mapBg != null) {
			MapBg map = mapBg.GetComponent<MapBg>();
			map.OpenBtnReturn();
		}
	}
	
	void HideBtnReturn(){
		GameObject mapBg = GameObject.Find ("MapBg");
		
		if (mapBg != null) {
			MapBg map = mapBg.GetComponent<MapBg>();
			map.CloseBtnReturn();
		}
	}
	
	void Update()
	{
		if(m_extList == null || m_extList.Count == 0) return;

		if(mExtTime <= 0)
		{
			// The counter is advanced before reading, so a list of three first shows index 1, then
			// 2, then 0; a single entry always stays at 0.
			mExtCt++;
			if(m_extList.Count <= mExtCt) mExtCt = 0;

			m_extInfo.text = m_extList[mExtCt];
			m_extInfo.overflowMethod = UILabel.Overflow.ResizeFreely;
			// The frame is 20 wider than the printed text, e.g. 200 gives 220, which is under 279,
			// so x stays at -241.
			m_extFrame.width = (int)(m_extInfo.printedSize.x) + 20;
			Vector3 pos = m_extFrame.transform.localPosition;
			// Text wider than 278 is shrunk to fit, with fixed sizes, so x becomes -241 - (301 -
			// 279) = -263.
			if(278 < m_extInfo.width)
			{
				m_extInfo.overflowMethod = UILabel.Overflow.ShrinkContent;
				m_extInfo.width = 278;
				m_extFrame.width = 301;
				pos.x = -241f - Mathf.Max(0, m_extFrame.width - 279) ;
			}
			else
			{
				pos.x = -241f - Mathf.Max(0, m_extFrame.width - 279) ;
			}
			m_extFrame.transform.localPosition = pos;
			mExtTime = EXT_CHANGE_TIME;
		}
		
		mExtTime -= Time.deltaTime;
	}

	bool CheckEnemyLv()
	{
		int aScore  = mDungeon.recommendedAScore;
		int aScore2 = mDungeon.nonmachingRecommendedAScore;
		// A recommended score of 0 turns the check off.
		if(aScore == 0) return true;

		UserStatus USD = Singleton<UserStatus>.GetInstance();
		// For example, with scores 1000 and 1500, an actor scoring 1200 passes only when its
		// weapon attribute matches the advantage attribute, or that attribute is NO.
		for(int c=0; c<USD.actorEquiped.sheet.Count; c++)
		{
			CardData.ActorParam param = USD.GetEquipActorParam(c);
			if(param == null) continue;
			if(aScore2 <= param.actorScore) return true;
			
			CardData.ATTRIBUTE advA = CardData.AdvantageAttrs[(int)mDungeon.attr];
			if(advA == CardData.ATTRIBUTE.NO || advA == param.weaponAttr)
			{
				if(aScore <= param.actorScore) return true;
			}
		}

		return false;
	}

	void OpenConfirmWindow()
	{
		string info = string.Empty;
		CardData.ATTRIBUTE attr = mDungeon.attr;
		if(attr == CardData.ATTRIBUTE.NO || attr == CardData.ATTRIBUTE.NEUTRAL)
		{
			info = Singleton<TextResourceManager>.GetInstance().GetText("MapDungeonCheckEnemyLv", false);
		}
		else
		{
			info = Singleton<TextResourceManager>.GetInstance().GetText("MapDungeonCheckEnemyLvAttr", false);

			CardData.ATTRIBUTE advA = CardData.AdvantageAttrs[(int)attr];
			string advAttr = Singleton<TextResourceManager>.GetInstance().GetText(CardData.AttrNameTexts[(int)advA], false);
			info = info.Replace("[attr]", advAttr);
		}
		// The window is opened before its body text and button callback are set.
		MonoSingleton<CommonWindow>.GetInstance().Open("CmnSelStandard", null, null);
		info = info.Replace("[point]", mDungeon.enemyLv.ToString());
		MonoSingleton<CommonWindow>.GetInstance().SetBodyStr(info);
		MonoSingleton<CommonWindow>.GetInstance().SetBtn1CallBack(SetDecideForce);
	}
	
	void SetDecideForce()
	{
		SetDecide(true);
	}
}
