/*
 * Receives the "IapCompleteIapPurchaseApple" reply. cp starts at 0 and keeps that value unless
 * ServerResponseParseHelper.ParseClass_IapCompleteIapPurchaseAppleResponse sets it. ParseResponse
 * steps that enumerator and stores any exception through SetException instead of throwing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IapCompleteIapPurchaseAppleResponse : ServerWebResponse
{
	public int cp;

	public IapCompleteIapPurchaseAppleResponse()
	{
		cp = 0;
		__type = "IapCompleteIapPurchaseApple";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_IapCompleteIapPurchaseAppleResponse(dictionary, this);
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
