/*
 * Receives the reply to the status update: an interval in seconds, defaulting to 0, that stays 0
 * if parsing fails or the helper never sets it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class MatchingUpdateCurrentStatusResponse : ServerWebResponse {
	/*=========== 固有処理　START===========*/
	
	public int				interval						;	/* 指定時間(秒) */

	/*=========== 固有処理　END=============*/


	/**
	 * コンストラクタ
	 */
	public	MatchingUpdateCurrentStatusResponse(){
	/*=========== 固有処理　START===========*/
	
    	interval = 0;
		
		__type = "MatchingUpdateCurrentStatus";

	/*=========== 固有処理　END=============*/
	}

	/**
	 * jsonデータを各メンバに変換する
	 */
		public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary) {
		// ライブラリ内部でレスポンスのパースを完結させると、
		// 巨大な処理が１フレーム中に発生してヌルポを起こしてしまうため
		// ループを使って処理を分散させながら実行する必要がある。

		IEnumerator en = ServerResponseParseHelper.ParseClass_MatchingUpdateCurrentStatusResponse(dictionary, this);
		while (true) {
			try {
				if (en.MoveNext() == false) {
					break;
				}
			} catch (Exception e) {
				// The exception is stored on the response through SetException instead of being
				// rethrown, and the loop stops, so no further parse steps run after a failure.
				SetException(e);
				break;
			}
			yield return en;
		}

	}
}
