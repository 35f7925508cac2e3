/*
 * Receives the "IapCompleteIapPurchaseGoogle" reply. cp starts at 0 and keeps that value unless
 * ServerResponseParseHelper.ParseClass_IapCompleteIapPurchaseGoogleResponse sets it. ParseResponse
 * steps that enumerator and stores any exception through SetException instead of throwing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IapCompleteIapPurchaseGoogleResponse : ServerWebResponse
{
	public int cp;

	public IapCompleteIapPurchaseGoogleResponse()
	{
		cp = 0;
		__type = "IapCompleteIapPurchaseGoogle";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_IapCompleteIapPurchaseGoogleResponse(dictionary, this);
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
