/*
 * Receives the mission completion reply in a single SSvPlayerDataAcceptMissionResponse named dat.
 * The constructor creates dat up front, so it is never null when the helper starts writing into
 * it. ParseResponse then runs the generated parser one step per yield.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class MissionCompleteResponse : ServerWebResponse {
	/*=========== 固有処理　START===========*/

	public SSvPlayerDataAcceptMissionResponse dat;
	
	/*=========== 固有処理　END=============*/
	

	/**
	 * コンストラクタ
	 */
	public	MissionCompleteResponse(){

	/*=========== 固有処理　START===========*/
		/** computed DATA **/
		dat = new SSvPlayerDataAcceptMissionResponse();
		
    	// This string is the same name the request passes to ServerWebRequest.
    	__type = "MissionComplete";
	/*=========== 固有処理　END=============*/
	}

	
	/**
	 * jsonデータを各メンバに変換する
	 */
		public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary) {
		// ライブラリ内部でレスポンスのパースを完結させると、
		// 巨大な処理が１フレーム中に発生してヌルポを起こしてしまうため
		// ループを使って処理を分散させながら実行する必要がある。

		IEnumerator en = ServerResponseParseHelper.ParseClass_MissionCompleteResponse(dictionary, this);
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
