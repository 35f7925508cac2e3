/*
 * Receives the room update reply: one interval in seconds, defaulting to 0, filled by a helper
 * that ParseResponse advances step by step.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class MatchingUpdateRoomResponse : ServerWebResponse {
	/*=========== 固有処理　START===========*/
	
	public int				interval						;	/* 指定時間(秒) */

	/*=========== 固有処理　END=============*/


	/**
	 * コンストラクタ
	 */
	public	MatchingUpdateRoomResponse(){
	/*=========== 固有処理　START===========*/
	
    	interval = 0;
		
		__type = "MatchingUpdateRoom";

	/*=========== 固有処理　END=============*/
	}

	/**
	 * jsonデータを各メンバに変換する
	 */
		public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary) {
		// ライブラリ内部でレスポンスのパースを完結させると、
		// 巨大な処理が１フレーム中に発生してヌルポを起こしてしまうため
		// ループを使って処理を分散させながら実行する必要がある。

		IEnumerator en = ServerResponseParseHelper.ParseClass_MatchingUpdateRoomResponse(dictionary, this);
		while (true) {
			try {
				if (en.MoveNext() == false) {
					break;
				}
			} catch (Exception e) {
				SetException(e);
				break;
			}
			// Each yield hands the helper enumerator back to the caller, so parsing continues on
			// the next step rather than finishing in one pass.
			yield return en;
		}

	}
}
