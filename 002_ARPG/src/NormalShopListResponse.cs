/*
 * Receives the NormalShopList reply. shop_data is null from the constructor until the parse helper
 * run by ParseResponse assigns it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NormalShopListResponse : ServerWebResponse
{
	public SSvShopData shop_data;

	public NormalShopListResponse()
	{
		shop_data = null;
		__type = "NormalShopList";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_NormalShopListResponse(dictionary, this);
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
				// The failure is recorded, and the enumerator finishes instead of rethrowing.
				SetException(e);
				break;
			}
			yield return en;
		}
	}
}
