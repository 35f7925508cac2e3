/**
 * ゲームサーバ側処理定義テーブル
 * ※サーバ側で管理してるものをクライアントに通知
 */
using UnityEngine;


/**
 * ゲームサーバ側処理定義テーブル
 */
class GameSvDef
{
	
	/**
	 * ゲームサーバ側処理定義テーブル
	 */
	static SSvSvDef data;
	
	/**
	 * 初期化
	 * @param _data ゲームサーバ側処理定義PBデータ
	 */
	public static void init(SSvSvDef _data){
		// Every property below reads straight from this stored object with no readiness check,
		// unlike GameParam.isReady, so init must run before any of them is read.
		GameSvDef.data = _data;
	}

	/**
	 * [ゲーム定義]回復間隔
	 */
	public static int StpHealSec {
		get {
			// Each getter returns the field of whatever object init stored last, so a later init
			// changes every result.
			return GameSvDef.data.stp_heal_sec;
		}
	}

	/**
	 * [ゲーム定義]最初のカード所持上限初期値
	 */
	public static int CardLimitMax {
		get {
			return GameSvDef.data.card_limit_max;
		}
	}
	/**
	 * [ゲーム定義]カード所持上限を増やした時の増加量
	 */
	public static int CardLimitAdd {
		get {
			return GameSvDef.data.card_limit_add;
		}
	}

	/**
	 * [ゲーム定義]補助設定：最初のフレンド枠上限初期値
	 */
	public static int FriendLimitMax {
		get {
			return GameSvDef.data.friend_limit_max;
		}
	}
	/**
	 * ・フレンド枠上限を増やした時の増加量
	 */
	public static int FriendLimitAdd {
		get {
			return GameSvDef.data.friend_limit_add;
		}
	}
	
	/**
	 * ・アバター編集：常時チェックが入るもの 0未満は禁則花、0以上は発光
	 */
	public static int CharaEditFlora {
		get {
			return GameSvDef.data.chara_edit_flora;
		}
	}
}
