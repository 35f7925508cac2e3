/*
 * Receives the keep-alive reply: a single interval in seconds that starts at 0 until ParseResponse
 * runs the generated helper over the decoded dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class MatchingKeepAliveResponse : ServerWebResponse {
	/*=========== 固有処理　START===========*/
	
	public int				interval						;	/* 時間(秒) */

	/*=========== 固有処理　END=============*/


	/**
	 * コンストラクタ
	 */
	public	MatchingKeepAliveResponse(){
	/*=========== 固有処理　START===========*/
	
    	interval = 0;
		
		__type = "MatchingKeepAlive";

	/*=========== 固有処理　END=============*/
	}

	/**
	 * jsonデータを各メンバに変換する
	 */
		public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary) {
		// ライブラリ内部でレスポンスのパースを完結させると、
		// 巨大な処理が１フレーム中に発生してヌルポを起こしてしまうため
		// ループを使って処理を分散させながら実行する必要がある。

		IEnumerator en = ServerResponseParseHelper.ParseClass_MatchingKeepAliveResponse(dictionary, this);
		while (true) {
			try {
				// MoveNext returning false means the helper has finished, and the coroutine ends
				// without yielding again.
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
