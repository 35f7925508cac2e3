/*
 * Holds the client-side form of gacha data built from server records: Banner describes one gacha
 * tab with its costs, images and optional promotions, GachaPromote holds one promotion entry, and
 * Result holds one draw's rewards and message. Banner derives a GachaType from its fields, and
 * that type feeds the sortGachaType key. Result keeps a single integer effect code and decodes it
 * on demand into drop color, grade, drop type, splash, animation length and Tama state. Each
 * decoder uses only quotients and remainders of that code, so the same number drives several
 * presentation choices at once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GachaData {

	public class Banner
	{
		public int			priority	= 0;	// タブ表示順 優先順位
		public int			gachaID		= 0;	// 対象ガチャID
		public int			costStdID	= 0;	// 対象コスト品ID
		public int			costValue	= 0;	// 対象コスト品額
		public int[]		dispCostStdID;	// 表示用対象コスト品IDリスト
		public int[]		dispCostValue;	// 表示用対象コスト品額リスト
		public int			num			= 0;	// 排出数 1 or 10
		public bool			isNoah		= false;// 移籍ガチャ
		/// <summary>
		/// These two image names are private and are read only through the tabImg and bannerPrefab
		/// properties.
		/// </summary>
		private string		bannerImage1;		// タブ用画像名
		private string		bannerImage2;		// 特設用Prefab
		public string		title;				// タブ文言
		public string		costName;			// コスト品名
		public string		info;				// 特設画面内表示用情報
		public bool			isDisplayLineUp = false;	// 開催中ページでlineupを表示するフラグ
		public List<GachaPromote> promotes;		// Noahガチャ用拡張情報

		public enum GachaType {
			Rare,
			Normal,
			Noah,
			Debug,
		}
		//	コンストラクタ
		public Banner() { }
		//	コンストラクタ
		public Banner(SSvGachaBanner _data)
		{
			// Copies the server record field by field, and integer flags become bools by testing
			// for nonzero. After this constructor promotes is always a list, empty when the record
			// has no promotes array.
			this.gachaID	= _data.gacha_id;
			this.priority	= _data.priority;
			this.costStdID	= _data.cost_stdid;
			this.costValue	= _data.cost_value;
			this.dispCostStdID	= _data.disp_cost_stdid;
			this.dispCostValue	= _data.disp_cost_value;
			this.num		= _data.num;
			this.isNoah		= _data.is_noah!=0;
			this.bannerImage1	= _data.banner_image1;
			this.bannerImage2	= _data.banner_image2;
			this.title		= _data.title;
			this.costName	= _data.cost_name;
			this.info		= _data.info;
			this.isDisplayLineUp	= _data.display_lineup != 0;

			if(this.promotes == null) {
				this.promotes	= new List<GachaPromote>();
			}
			if(_data.promotes != null) {
				for(int i = 0; i < _data.promotes.Length; i++) {
					this.promotes.Add (new GachaPromote (_data.promotes [i]));
				}
			}
		}

		public string tabImg
		{
			get { return bannerImage1; }
		}
		public string bannerPrefab
		{
			get { return bannerImage2; }
		}
		public GachaType gachaType
		{
			// The checks run in a fixed order, so Noah wins over everything and any promote entry
			// makes the banner Rare even when it has no images. Only a banner with neither of
			// those and a missing tab image or prefab name is Debug.
			get {
				if(isNoah) {
					return GachaType.Noah;
				}
				if(promotes != null && 0 < promotes.Count) {
					return GachaType.Rare;
				}
				if(string.IsNullOrEmpty(bannerPrefab) || string.IsNullOrEmpty(tabImg)) {
					return GachaType.Debug;
				}
				else{
					return GachaType.Normal;
				}
			}
		}
		public int sortGachaType
		{
			// Debug banners get key 1 and all other types get 0, so an ascending sort puts Debug
			// banners last.
			get { return gachaType==GachaType.Debug ? 1 : 0; }
		}
		public int sortPriority
		{
			get { return priority; }
		}
	}

	public class GachaPromote
	{
		public int id;				// id
		public string bundleName;	// Prefabファイル名
		public int weaponSid;		// 武器候補SID	1,2,3
		public int helmetSid;		// 防具候補SID	1,2,3
		public int armorSid;		// 装備候補SID	1,2,3
		public int viewTime;		// 表示時間
		
		public GachaPromote() { }
		
		public GachaPromote(SSvGachaPromote _data)
		{
			this.id = _data.id;
			this.bundleName = _data.bundle_name;
			this.weaponSid = _data.weapon_sid;
			this.helmetSid = _data.helmet_sid;
			this.armorSid = _data.armor_sid;
			this.viewTime = _data.view_time;
		}
	}

	public class Info
	{
		public string infoImage;	//!< 情報開示テクスチャ名
		public int viewTime;		//!< 情報開示表示時間
		public Info() { }
	}

	//	---------------------------------------
	/** @enum GachaRsltDropColor
	*   ガチャ結果　ドロップ色
	*/
	public enum GachaRsltDropColor {
		Pink = 0,		//	ド・レア他ビビット系
		Orange = 1,		//	怒苦楽希ソルジャー他
		Yellow = 2,		//	銀禍餓枯ソルジャー
		Rainbow = 3		//	そーれボス保管
	}
	//	---------------------------------------
	/** @enum GachaRsltGrade
	*   ガチャ結果演出レベル
	*/
	public enum GachaRsltGrade {
		S,		//!< 小演出 null, Dokusho, Cimelia, Pt
		M,		//!< 中演出 Soldier, Premier
		L,		//!< 大演出 Emblem, Premier[],
	}

	//-------------------------------------
	//!< ガチャ結果情報
	//-------------------------------------
	public class Result
	{
		public enum DropType {
			NO_DROP,		//!< ドロップなし
			HAS_DROP,		//!< ドロップあり（演出無し）
			EFFECT_DROP,	//!< ドロップあり（流れる演出あり）
		}
		public enum TamaState {
			Missing = 0,
			Midway = 1,
			Appear = 2,
		}
		
		public string message;
		public List<GameData.Reward> getBox;
		public int		effect;

		//!< コンストラクタ
		public Result() { }
		//!< コンストラクタ
		public Result(SSvGachaResult _data)
		{
			// Each server reward is wrapped in a GameData.Reward and appended in the server's
			// order.
			this.effect		= _data.effect;
			this.message	= _data.message;
			if(this.getBox == null) {
				this.getBox = new List<GameData.Reward>();
			}
			for(int i = 0; i < _data.reward_list.Length; i++) {
				this.getBox.Add(new GameData.Reward(_data.reward_list[i]));
			}
		}
		
		public GachaData.GachaRsltDropColor mGachaRsltDropColor {
			// The color is effect/3 and the grade is effect%3; for example, effect 7 gives color 2
			// (Yellow) and grade 1 (M).
			get { return ((GachaData.GachaRsltDropColor)(effect/3)); }
		}
		public GachaData.GachaRsltGrade mGachaRsltGrade {
			get { return ((GachaData.GachaRsltGrade)(effect%3)); }
		}
		public GachaData.GachaRsltGrade mAuraGrade {
			get { return ((GachaData.GachaRsltGrade)(effect%3)); }
		}
		public DropType mDropType
		{
			get {
				// The drop type is effect/6, and any quotient outside the enum falls back to
				// NO_DROP; for example, effect 7 gives 1, HAS_DROP.
				int num = effect/6;
				if(num == ((int)DropType.NO_DROP)) {
					return DropType.NO_DROP;
				}
				if(num == ((int)DropType.HAS_DROP)) {
					return DropType.HAS_DROP;
				}
				if(num == ((int)DropType.EFFECT_DROP)) {
					return DropType.EFFECT_DROP;
				}
				return DropType.NO_DROP;
			}
		}
		public bool mHasSplash {
			get { 
				//	after effect
				if(this.effect <= 8)
					return false;
				
				// Codes up to 8 never splash. Above that, the color index effect/3 must be odd:
				// effect 10 gives 3, so true, while 12 gives 4, so false.
				int result = effect/3 % 2;
				return result == 1;
			}
		}
		public bool mUseLongAnim {
			get {
				// True for grades M and L, that is, whenever the grade remainder is nonzero.
				return effect % 3 != 0;
			}
		}
		public TamaState mTamaState
		{
			get {
				// Uses the same remainder as the grade, so effect 10 gives 1, Midway.
				int num = effect % 3;
				switch(num) {
				case 0: return TamaState.Missing;
				case 1: return TamaState.Midway;
				case 2: return TamaState.Appear;
				}
				return TamaState.Missing;
			}
		}
		public CardData.RARITY mFlowerType
		{
			get{
				// Returns the highest rarity among the rewards, using the enum's numeric order, or
				// RARITY.NO when getBox is empty.
				CardData.RARITY ret = CardData.RARITY.NO;
				for (int i = 0, cnt = getBox.Count; i < cnt; i++) {
					if (ret < getBox[i].rarity)
						ret = getBox[i].rarity;
				}
				return ret;
			}
		}
	}


} // class GachaData
