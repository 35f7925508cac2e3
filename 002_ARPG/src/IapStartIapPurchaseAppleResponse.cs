/*
 * Receives the "IapStartIapPurchaseApple" reply, which declares no fields of its own.
 * ParseResponse runs ServerResponseParseHelper.ParseClass_IapStartIapPurchaseAppleResponse and
 * turns any exception into SetException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IapStartIapPurchaseAppleResponse : ServerWebResponse
{
	public IapStartIapPurchaseAppleResponse()
	{
		__type = "IapStartIapPurchaseApple";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_IapStartIapPurchaseAppleResponse(dictionary, this);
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
