/*
 * Holds the reply to the account transfer call. The constructor starts account_id as an empty
 * string and sets __type to the same name the request passes to ServerWebRequest. ParseResponse
 * fills the object through a helper enumerator.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GalletecAccountTransferResponse : ServerWebResponse {
	/*=========== 固有処理　START===========*/
	
	public string				account_id						;	/* アカウント ID */

	/*=========== 固有処理　END=============*/


	/**
	 * コンストラクタ
	 */
	public	GalletecAccountTransferResponse(){
	/*=========== 固有処理　START===========*/
	
		account_id = string.Empty;
		
		__type = "GalletecAccountTransfer";

	/*=========== 固有処理　END=============*/
	}

	/**
	 * jsonデータを各メンバに変換する
	 */
		public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary) {
		// ライブラリ内部でレスポンスのパースを完結させると、
		// 巨大な処理が１フレーム中に発生してヌルポを起こしてしまうため
		// ループを使って処理を分散させながら実行する必要がある。

		IEnumerator en = ServerResponseParseHelper.ParseClass_GalletecAccountTransferResponse(dictionary, this);
		while (true) {
			try {
				if (en.MoveNext() == false) {
					break;
				}
			} catch (Exception e) {
				SetException(e);
				break;
			}
			// The yield sits outside the try because C# does not allow yield return inside a try
			// block that has a catch clause.
			yield return en;
		}

	}
}
