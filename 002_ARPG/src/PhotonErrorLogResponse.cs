/*
 * Receives the error log reply, which has no fields of its own. It sets __type to "PhotonErrorLog"
 * and lets the generated helper process the dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class PhotonErrorLogResponse : ServerWebResponse {
	/*=========== 固有処理　START===========*/
	
	/*=========== 固有処理　END=============*/


	/**
	 * コンストラクタ
	 */
	public	PhotonErrorLogResponse(){
	/*=========== 固有処理　START===========*/
		
		__type = "PhotonErrorLog";

	/*=========== 固有処理　END=============*/
	}

	/**
	 * jsonデータを各メンバに変換する
	 */
		public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary) {
		// ライブラリ内部でレスポンスのパースを完結させると、
		// 巨大な処理が１フレーム中に発生してヌルポを起こしてしまうため
		// ループを使って処理を分散させながら実行する必要がある。

		IEnumerator en = ServerResponseParseHelper.ParseClass_PhotonErrorLogResponse(dictionary, this);
		while (true) {
			try {
				if (en.MoveNext() == false) {
					break;
				}
			} catch (Exception e) {
				SetException(e);
				break;
			}
			// After each helper step the coroutine yields, so the caller decides when the next
			// step runs.
			yield return en;
		}

	}
}
