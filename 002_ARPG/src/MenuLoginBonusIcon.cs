/*
 * Drives one day cell of the login-bonus grid. Set loads the item icon and binds the item target.
 * The isAccept and isFeature setters toggle the stamp effect and the next-day marker, and Play
 * runs the stamp animations. The icon stays hidden from Awake until the texture callback shows it.
 */
using System.Collections.Generic;
using UnityEngine;

public class MenuLoginBonusIcon : Base {
	public GameObject m_goEff;
	public GameObject m_goFeature;
	public List<Animation> m_animList;
	public UITexture m_texIcon;
	public MenuItemBaseTarget m_itemBase;

	GameObject mNumPlate;
	UILabel mNumber;
	bool mIsAnimStarted;

	AssetCallBackBase m_cbBase;

	readonly string ANIM_NAME_HEAD = "T_StampAnim0";
	string ICON_SPR_HEAD = "card_s_";

	
	// Use this for initialization
	void Awake () {
		m_goEff.SetActive (false);
		m_texIcon.gameObject.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {

		// Once Play has started, the count plate is hidden as soon as the third animation stops.
		// isPlay reads m_animList[2], so the list needs at least three entries.
		if (mIsAnimStarted && !isPlay) {
			mNumPlate.SetActive(false);
		}
	}
	
	/// <summary>
	/// リセット
	/// </summary>
	public void Reset() {
		m_goEff.SetActive (false);
	}
	
	public void Play() {
		m_goEff.SetActive (true);
		for (int i = 0; i < m_animList.Count; ++i) {
			// Each clip name is the head plus a 1-based index; for example, the first entry plays
			// "T_StampAnim01".
			m_animList [i].Play ( ANIM_NAME_HEAD + (i+1).ToString() );
		}

		mIsAnimStarted = true;
	}
	
	public void Set(int _stdId, MenuLoginBonus _loginBonus) {
		string spr = ICON_SPR_HEAD + _stdId.ToString();
		m_cbBase = new TextureAssetCallBack (ref m_texIcon, spr, CallBack);
		
		m_itemBase.loginBonus = _loginBonus;
		m_itemBase.stdId = _stdId;

		// mNumPlate and mNumber are looked up only here, so SetNum and the Update check need Set
		// to have run first.
		mNumPlate = transform.BrutalFind("MatNum").gameObject;
		mNumber = transform.BrutalFind("MatNum/Text").GetComponent<UILabel>();
		mNumPlate.SetActive(false);
	}

	public void SetNum(int num) {
		mNumPlate.SetActive(true);
		mNumber.text = num.ToString();
	}
	
	void CallBack(GameObject go) {
		m_texIcon.gameObject.SetActive (true);
	}
	
	public bool isReady {
		get {
			// Returns false until Set has created the texture callback.
			if(m_cbBase == null) return false;
			return m_cbBase.IsReady;
		}
	}
	
	public bool isAccept {
		set {
			m_goEff.SetActive(value);
		}
	}
	
	public bool isFeature {
		set {
			m_goFeature.SetActive (value);
		}
	}
	
	public bool isPlay {
		get {
			return m_animList [2].isPlaying;
		}
	}
}
