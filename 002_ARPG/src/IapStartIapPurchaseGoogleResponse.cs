/*
 * Receives the "IapStartIapPurchaseGoogle" reply, which declares no fields of its own.
 * ParseResponse runs ServerResponseParseHelper.ParseClass_IapStartIapPurchaseGoogleResponse and
 * records any exception with SetException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IapStartIapPurchaseGoogleResponse : ServerWebResponse
{
	public IapStartIapPurchaseGoogleResponse()
	{
		__type = "IapStartIapPurchaseGoogle";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_IapStartIapPurchaseGoogleResponse(dictionary, this);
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
