/*
 * Holds a user's profile from a UserDetail reply: ids, level, stats, message text, five equipped
 * card slots and pickup display data. The constructor sets every number to 0, every string to
 * empty and every card field to a new SSvCardData. Any field the parse helper does not write
 * therefore keeps that default. ParseResponse drives the helper one step per yield.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;

public class UserDetailResponse : ServerWebResponse {
    public int id;//ユーザーID
    public int actorId;//アクターID
    public int level;//ユーザーレベル
    public int actorScore;//パーティ評価
    public string message;//ひとこと
    public int searchId;//フレンド検索ID
    public long lastLoginTime;//最終ログインしたデバイスの時間
    public string actorName;//アクター名
    public SSvCardData weapon;//武器
    public int baseHp;//HP
    public int actorCost;//パーティコスト
    public int costMax;//コスト上限
    public int actorPhysicAtk;//物理攻撃力
    public int actorMagicAtk;//魔法攻撃力
    public int actorPhysicDef;//物理防御力
    public int actorMagicDef;//魔法防御力
    public int actorStat;//ステータス
    public SSvCardData armor_body;//胴体防具
    public SSvCardData armor_head;//頭防具
    public SSvCardData necklace;//アクセサリ1
    public SSvCardData ring;//アクセサリ2
    public int pickup_category;//ピックアップカテゴリ
    public int pickup_id;//ピックアップデータのId
    public string pickup_data;//ピックアップ表示データ
    public string pickup_mes;//ピックアップ吹き出しメッセージ

    /// <summary>
    /// Constructor.
    /// </summary>
    public UserDetailResponse()
    {
        id = 0;
        actorId = 0;
        level = 0;
        actorScore = 0;
        message = string.Empty;
        searchId = 0;
        lastLoginTime = 0;
        actorName = string.Empty;
        // Card slots start as new objects rather than null, so code that reads weapon or armor
        // before parsing gets an object.
        weapon = new SSvCardData();
        baseHp = 0;
        actorCost = 0;
        costMax = 0;
        actorPhysicAtk = 0;
        actorMagicAtk = 0;
        actorPhysicDef = 0;
        actorMagicDef = 0;
        actorStat = 0;
        armor_body = new SSvCardData();
        armor_head = new SSvCardData();
        necklace = new SSvCardData();
        ring = new SSvCardData();
        pickup_category = 0;
        pickup_id = 0;
        pickup_data = string.Empty;
        pickup_mes = string.Empty;
        __type = "UserDetail";
    }

    public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary)
    {        
        IEnumerator ie=ServerResponseParseHelper.ParseClass_UserDetailResponse(dictionary,this);
        // If the helper throws partway through, SetException records the error, and the fields
        // already written remain alongside the defaults.
        while(true){try{if(!ie.MoveNext()){break;}}catch(Exception e){SetException(e);break;}yield return ie;}        
        yield break;
    }

}
