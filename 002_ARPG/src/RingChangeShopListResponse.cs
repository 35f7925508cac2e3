/*
 * Receives the ring change shop listing into shop_data. ParseResponse steps
 * ServerResponseParseHelper.ParseClass_RingChangeShopListResponse one step at a time and yields
 * after each step. A thrown exception goes to SetException and ends the loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RingChangeShopListResponse : ServerWebResponse
{
	public SSvShopData shop_data;

	public RingChangeShopListResponse()
	{
		shop_data = null;
		__type = "RingChangeShopList";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_RingChangeShopListResponse(dictionary, this);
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
