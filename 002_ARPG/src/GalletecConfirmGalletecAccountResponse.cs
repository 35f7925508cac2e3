using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Response reporting the link state for the account.
/// </summary>
public class GalletecConfirmGalletecAccountResponse : ServerWebResponse {
	/*=========== 固有処理　START===========*/
	
	public string				account_id						;	/* アカウント ID */
	/// <summary>
	/// A string here, while the request sends the same id as a long.
	/// </summary>
	public string				galletec_id						;	/* nice!play アカウント ID */
	/// <summary>
	/// The values follow the field comment: 0 linked, 1 not linked, 9 error.
	/// </summary>
	public int				res_state						;	/* 0：linked 1：not linked 9:error */

	/*=========== 固有処理　END=============*/


	/**
	 * コンストラクタ
	 */
	public	GalletecConfirmGalletecAccountResponse(){
	/*=========== 固有処理　START===========*/
	
		account_id = string.Empty;
		galletec_id = string.Empty;
		// The default 0 reads as "linked" if parsing fails, so check for an exception before
		// trusting res_state.
		res_state = 0;
		
		// Must match the request's endpoint name.
		__type = "GalletecConfirmGalletecAccount";

	/*=========== 固有処理　END=============*/
	}

	/**
	 * jsonデータを各メンバに変換する
	 */
		public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary) {
		// ライブラリ内部でレスポンスのパースを完結させると、
		// 巨大な処理が１フレーム中に発生してヌルポを起こしてしまうため
		// ループを使って処理を分散させながら実行する必要がある。

		IEnumerator en = ServerResponseParseHelper.ParseClass_GalletecConfirmGalletecAccountResponse(dictionary, this);
		// Parsing is spread across frames.
		while (true) {
			try {
				if (en.MoveNext() == false) {
					break;
				}
			} catch (Exception e) {
				// The error is kept and the defaults stay in place.
				SetException(e);
				break;
			}
			// Resumes on the next frame.
			yield return en;
		}

	}
}
