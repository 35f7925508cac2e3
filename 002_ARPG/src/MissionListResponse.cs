/*
 * Receives the mission list. list stays null until the generated helper assigns it, so readers
 * must handle null if parsing fails or the helper never sets it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class MissionListResponse : ServerWebResponse {
	/*=========== 固有処理　START===========*/
	
	public SSvPlayerDataMission[]           list						;	/* ミッションリスト */

	/*=========== 固有処理　END=============*/


	/**
	 * コンストラクタ
	 */
	public	MissionListResponse(){
	/*=========== 固有処理　START===========*/
		
		/** default DATA **/
    	list = null;	/* ミッションリスト */ 
    	
    	__type = "MissionList";
	/*=========== 固有処理　END=============*/
	}

	/**
	 * jsonデータを各メンバに変換する
	 */
		public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary) {
		// ライブラリ内部でレスポンスのパースを完結させると、
		// 巨大な処理が１フレーム中に発生してヌルポを起こしてしまうため
		// ループを使って処理を分散させながら実行する必要がある。

		IEnumerator en = ServerResponseParseHelper.ParseClass_MissionListResponse(dictionary, this);
		// If the helper throws, SetException records the failure and list may still be null.
		while (true) {
			try {
				if (en.MoveNext() == false) {
					break;
				}
			} catch (Exception e) {
				SetException(e);
				break;
			}
			yield return en;
		}

	}
}
