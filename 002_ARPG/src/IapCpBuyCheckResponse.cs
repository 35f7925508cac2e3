/*
 * Receives the "IapCpBuyCheck" reply into is_cp_buy, which starts at 0 and keeps it unless
 * ServerResponseParseHelper.ParseClass_IapCpBuyCheckResponse assigns it. ParseResponse records any
 * parse exception with SetException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IapCpBuyCheckResponse : ServerWebResponse
{
	public int is_cp_buy;

	public IapCpBuyCheckResponse()
	{
		is_cp_buy = 0;
		__type = "IapCpBuyCheck";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_IapCpBuyCheckResponse(dictionary, this);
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
				SetException(e);
				break;
			}
			yield return en;
		}
	}
}
