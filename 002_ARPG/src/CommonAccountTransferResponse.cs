/*
 * Holds the CommonAccountTransfer reply. account_id is a string that stays null until
 * ParseResponse steps ServerResponseParseHelper.ParseClass_CommonAccountTransferResponse over the
 * dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CommonAccountTransferResponse : ServerWebResponse
{
	public string account_id;

	public CommonAccountTransferResponse()
	{
		account_id = null;
		__type = "CommonAccountTransfer";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_CommonAccountTransferResponse(dictionary, this);
		while (true)
		{
			try
			{
				if (!en.MoveNext())
				{
					break;
				}
			}
			catch (Exception e)
			{
				// A failed step is stored through SetException and ends parsing.
				SetException(e);
				break;
			}
			yield return en;
		}
	}
}
