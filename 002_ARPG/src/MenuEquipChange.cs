/*
 * Shows a popup comparing a newly chosen equipment card with the one it replaces, in two detail
 * panels. OnInit caches both panels' icon textures, keeps the first one's starting texture as a
 * blank placeholder and hides the object. LateInit builds the height ease, which OnActivate runs
 * from 0 to 1 and Update advances each frame. While the popup is shown, the select key is routed
 * to SetEndCode, which clicks the cancel button, and colliders are disabled until OnDeactivate
 * restores them, removes that callback and collapses the frame. SetCardData refills both panels
 * and colours only the new card's stats against the old one.
 */
using UnityEngine;

public class MenuEquipChange : MonoBhvEx
{

	//---[[非公開 : Functor]]---// 
	//inspector
	public UIWidget m_EquipChangeFrameWgt;
	public GameObject m_NewCardDetail;
	public GameObject m_OldCardDetail;

	//Inner Tex
	UnityEngine.Texture m_BaseTex;

	//Check Btns
	Transform mCancelBtnTran;
	
	//メニューウィンドウのスケーリング値
	private CustomEase.EaseVal mWinHEv;
	/// <summary>
	/// Copy of the frame's local scale; only y is overwritten from the ease, so x and z stay as
	/// captured in LateInit.
	/// </summary>
	private Vector3 mWinHVec3;

	private UITexture[] m_IconSTex;
	/// <summary>
	/// Icon loads, index 0 for the new card and 1 for the old, kept so that a later SetCardData can
	/// set stop on the previous load before starting another.
	/// </summary>
	private TextureAssetCallBack[] m_IconSTexCb;

	void SetEndCode()
	{
		// The cancel button is looked up on the first key press and cached; sending OnClick makes
		// the key act as a tap on that button.
		if( mCancelBtnTran == null ) {
			mCancelBtnTran = ArpgExtensions.BrutalFind( transform, "EquipChangeFrame/CancelBtn", true );
		}
		mCancelBtnTran.SendMessage( "OnClick" );
	}

	protected override void OnInit() {

		m_IconSTexCb = new TextureAssetCallBack[2];

		//Tex
		m_IconSTex = new UITexture[2];
		m_IconSTex[0] = m_NewCardDetail.transform.FindChild( "CardBase/IconS" ).GetSafeComponent<UITexture>();
		m_IconSTex[1] = m_OldCardDetail.transform.FindChild( "CardBase/IconS" ).GetSafeComponent<UITexture>();

		//bk
		m_BaseTex = m_IconSTex[0].mainTexture;

		//この時点ではまだ表示されない状態にする
		gameObject.SetActive( false );
	}

	protected override void LateInit()
	{
		//ウィンドウの初期値
		mWinHEv = new CustomEase.EaseVal( 0f, null );
		mWinHVec3 = m_EquipChangeFrameWgt.transform.localScale;
	}

	protected override void UnLateInit()
	{
		mWinHEv = null;

		m_BaseTex = null;
	}

	protected override void OnActivate( bool immediate = false ) {

		//表示状態にする
		gameObject.SetActive( true );
		m_isDecide = false;

		//ウィンドウの初期値
		mWinHEv.FromTo( 0f, 1f, 0.2f, null );
		mWinHVec3.y = mWinHEv.Get();
		m_EquipChangeFrameWgt.transform.localScale = mWinHVec3;

		KeepMakingWidgetDirty.Begin( m_EquipChangeFrameWgt, 0.4f );

		//キーが押された時の処理登録
		KeyboardGamepad.push( new KeyboardGamepad.Event() { mSelectBtnCb = SetEndCode } );
		// Colliders stay disabled while the popup is shown and are turned back on in OnDeactivate.
		KeyboardGamepad.EnablingColliders( false, float.MaxValue );

	}
	
	protected override void OnDeactivate( bool immediate = false ) {

		// コライダを戻す
		KeyboardGamepad.EnablingColliders( true, float.MaxValue );

		//キーが押された時の処理削除
		KeyboardGamepad.removeEventContainsCb( SetEndCode );

		m_isDecide = false;

		//ウィンドウのスケーリング値
		mWinHEv.Init( 0.0f );
		mWinHVec3.y = mWinHEv.Get();
		m_EquipChangeFrameWgt.transform.localScale = mWinHVec3;

		// 表示OFF
		gameObject.SetActive( false );
	}


	/// <summary>
	/// メニュー終了
	/// </summary>
	public void SetEnd() {

		//表示OFF処理へ
		Deactivate( false );
	}

	private void Update()
	{
		// The scale is written back only on frames where Step returns true.
		if( mWinHEv.Step()		//スケーリング値のアニメ値を更新
		) {
			mWinHVec3.y = mWinHEv.Get();
			m_EquipChangeFrameWgt.transform.localScale = mWinHVec3;
		}

	}


	/// <summary>
	/// メニュー更新
	/// </summary>
	public void SetCardData( CardData _new, CardData _old ) {

		//テクスチャ削除
		if( m_IconSTexCb[0] != null ) {
			m_IconSTexCb[0].stop = true;
		}
		// The placeholder goes in first, so a removed-card entry, which starts no load, ends up
		// blank rather than keeping the previous icon.
		m_IconSTex[0].mainTexture = m_BaseTex;

		//テクスチャを読み込んで設定
		if( _new.stdId != CardObjHolder.RemoveEqedCardId ) {
			m_IconSTexCb[0] = new TextureAssetCallBack( ref m_IconSTex[0] , _new.fileIconS , string.Empty , null ,false );
		}
		SetCardStatus( m_NewCardDetail , _new , _old );

		//テクスチャ削除
		if( m_IconSTexCb[1] != null ) {
			m_IconSTexCb[1].stop = true;
		}
		m_IconSTex[1].mainTexture = m_BaseTex;

		//テクスチャを読み込んで設定
		if( _old.stdId != CardObjHolder.RemoveEqedCardId ) {
			m_IconSTexCb[1] = new TextureAssetCallBack( ref m_IconSTex[1] , string.Empty , _old.fileIconS , null ,false );
		}
		// The old panel gets no comparison card, so its numbers keep the default colour tags.
		SetCardStatus( m_OldCardDetail , _old );
	}

	/// <summary>
	/// 装備カードの状態をセットする
	/// </summary>
	private void SetCardStatus( GameObject _go , CardData _card , CardData _compareCard = null)
	{

		// Colour tags prefixed to the two stat numbers; both keep this default when there is no
		// comparison card or the values are equal.
		string statusEffective = "[4B2A0D]";
		string statusLowEffective = "[4B2A0D]";

		var CardBase = _go.BrutalFind( "CardBase", true ).transform;

		//カードタイトル
		CardBase.FindChild( "NameBase/Label" ).GetSafeComponent<UILabel>().text = _card.name;

		// CardStatus
		GameObject AddonBase = _go.BrutalFind( "AddonBase", true );
		GameObject SkillBase1 = _go.BrutalFind( "SkillBase1", true );
		GameObject SkillBase2 = _go.BrutalFind( "SkillBase2", true );
		GameObject SpecialBase = _go.BrutalFind( "SpecialBase", true );

		// A removed-card entry shows an empty slot: addon and skill panels are hidden, the stat
		// titles are chosen by card type and both numbers read 0 with the default tag.
		if( _card.stdId == CardObjHolder.RemoveEqedCardId ) {
			AddonBase.gameObject.SetActive( false );
			SkillBase1.gameObject.SetActive( false );
			SkillBase2.gameObject.SetActive( false );

			//空いてるスロット表示
			if( _card.type == CardData.TYPE.WEAPON || _card.type == CardData.TYPE.RING ) {
				CardBase.FindChild( "StatusTitleBase1/Label" ).GetSafeComponent<UILabel>().text = Singleton<TextResourceManager>.GetInstance().GetTextOrg( "CardInfoSPhysicAtk" );
				CardBase.FindChild( "StatusTitleBase2/Label" ).GetSafeComponent<UILabel>().text = Singleton<TextResourceManager>.GetInstance().GetTextOrg( "CardInfoSMagicAtk" );
			}
			else {
				CardBase.FindChild( "StatusTitleBase1/Label" ).GetSafeComponent<UILabel>().text = Singleton<TextResourceManager>.GetInstance().GetTextOrg( "CardInfoSPhysicDef" );
				CardBase.FindChild( "StatusTitleBase2/Label" ).GetSafeComponent<UILabel>().text = Singleton<TextResourceManager>.GetInstance().GetTextOrg( "CardInfoSMagicDef" );
			}

			CardBase.FindChild( "StatusNumBase1/Label" ).GetSafeComponent<UILabel>().text = statusEffective + "0";
			CardBase.FindChild( "StatusNumBase2/Label" ).GetSafeComponent<UILabel>().text = statusLowEffective + "0";
			SpecialBase.SetActive( false );
			return;
		}

		//空いているアドオンスロットがあればそれも表示
		int addonCount = _card.addon.Count;
		// Slots below nbAddonSlot are shown and the rest hidden; a shown slot with no addon, or
		// whose addon name is empty, reads "-". Example: nbAddonSlot 2 with one named addon shows
		// that name, then "-", and hides slots 3 up to ADDON_SLOT_MAX.
		for( int i = 0; i < CardData.ADDON_SLOT_MAX; i++ ) {
			Transform target = AddonBase.transform.FindChild( "StatusTextBase" + ( i + 1 ) );
			if( i < _card.nbAddonSlot ) {
				target.gameObject.SetActive( true );
				string datNam = "-";
				//設定されてなかったら空いてない状態にしておく
				if( i < addonCount && !string.IsNullOrEmpty( _card.addon[i].name ) ) {
					datNam = _card.addon[i].name;
				}
				target.Find( "Label" ).GetSafeComponent<UILabel>().text = datNam;
			}
			else {
				target.gameObject.SetActive( false );
			}
		}

		// Weapons and rings compare attack stats; every other type falls to the defence branch
		// below.
		if( _card.type == CardData.TYPE.WEAPON || _card.type == CardData.TYPE.RING ) {
			//比較カードとの差で色を変える
			if( _compareCard != null ) {
				// Example: new phisicalAttack 12 against old 10 takes the second branch and gets
				// the higher-value tag; 10 against 10 keeps the default.
				if( _card.phisicalAttack < _compareCard.phisicalAttack ) {	//低いよカラー
					statusEffective = "[2477bd]";
				}
				else if( _compareCard.phisicalAttack < _card.phisicalAttack ) {	//高いよカラー
					statusEffective = "[f50462]";
				}
				if( _card.magicalAttack < _compareCard.magicalAttack ) {	//低いよカラー
					statusLowEffective = "[2477bd]";
				}
				else if( _compareCard.magicalAttack < _card.magicalAttack ) {	//高いよカラー
					statusLowEffective = "[f50462]";
				}
			}

			//ちから
			CardBase.FindChild( "StatusTitleBase1/Label" ).GetSafeComponent<UILabel>().text = Singleton<TextResourceManager>.GetInstance().GetTextOrg( "CardInfoSPhysicAtk" );
			CardBase.FindChild( "StatusNumBase1/Label" ).GetSafeComponent<UILabel>().text = statusEffective + _card.phisicalAttack;

			//まりょく
			CardBase.FindChild( "StatusTitleBase2/Label" ).GetSafeComponent<UILabel>().text = Singleton<TextResourceManager>.GetInstance().GetTextOrg( "CardInfoSMagicAtk" );
			CardBase.FindChild( "StatusNumBase2/Label" ).GetSafeComponent<UILabel>().text = statusLowEffective + _card.magicalAttack;

			AddonBase.gameObject.SetActive( true );

			//武器
			if( _card.type == CardData.TYPE.WEAPON ) {
				//スキル
				SkillBase1.SetActive( true );
				SkillBase2.SetActive( true );
				SpecialBase.SetActive( true );

				int skillCount = _card.skill.Count;
				string skillName;

				//スキル
				for( int i = 0; i < CardData.SKILL_MAX; i++ ) {
					if( i < skillCount ) {
						skillName = _card.skill[i].name;
					}
					else {
						skillName = "―";
					}
					_go.transform.FindChild( "SkillBase" + ( i + 1 ).ToString() + "/TextBase/Label" ).GetSafeComponent<UILabel>().text = skillName;
				}

				//専用スキル
				if( ( _card.techniq != null ) && ( _card.techniq.name != null ) ) {
					skillName = _card.techniq.name;
				}
				else {
					skillName = "―";
				}
				_go.transform.FindChild( "SpecialBase/TextBase/Label" ).GetSafeComponent<UILabel>().text = skillName;

			}
			else {
				//スキル
				SkillBase1.SetActive( false );
				SkillBase2.SetActive( false );
				SpecialBase.SetActive( false );
			}

		}
		else {

			// Same comparison as the attack branch, on defence values and with its own pair of
			// tags.
			if( _compareCard != null ) {
				//比較カードとの差で色を変える
				if( _card.phisicalDefence < _compareCard.phisicalDefence ) {  //低いよカラー
					statusEffective = "[0050fa]";
				}
				else if( _compareCard.phisicalDefence < _card.phisicalDefence ) {  //高いよカラー
					statusEffective = "[fd0053]";
				}
				if( _card.magicalDefence < _compareCard.magicalDefence ) {  //低いよカラー
					statusLowEffective = "[0050fa]";
				}
				else if( _compareCard.magicalDefence < _card.magicalDefence ) {   //高いよカラー
					statusLowEffective = "[fd0053]";
				}

			}

			//まもり
			CardBase.FindChild( "StatusTitleBase1/Label" ).GetSafeComponent<UILabel>().text = Singleton<TextResourceManager>.GetInstance().GetTextOrg( "CardInfoSPhysicDef" );
			CardBase.FindChild( "StatusNumBase1/Label" ).GetSafeComponent<UILabel>().text = statusEffective + _card.phisicalDefence;

			//まほうのまもり
			CardBase.FindChild("StatusTitleBase2/Label").GetSafeComponent<UILabel>().text = Singleton<TextResourceManager>.GetInstance().GetTextOrg( "CardInfoSMagicDef" );
			CardBase.FindChild( "StatusNumBase2/Label" ).GetSafeComponent<UILabel>().text = statusLowEffective + _card.magicalDefence;

			AddonBase.gameObject.SetActive( true );

			//スキル
			SkillBase1.SetActive( false );
			SkillBase2.SetActive( false );
			SpecialBase.SetActive( false );

		}
	}


}
