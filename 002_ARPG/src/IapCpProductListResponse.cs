/*
 * Receives the "IapCpProductList" reply into product_list, which stays null unless
 * ServerResponseParseHelper.ParseClass_IapCpProductListResponse assigns it. ParseResponse stores
 * any parse exception with SetException rather than throwing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IapCpProductListResponse : ServerWebResponse
{
	public SSvCpProduct[] product_list;

	public IapCpProductListResponse()
	{
		product_list = null;
		__type = "IapCpProductList";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_IapCpProductListResponse(dictionary, this);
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
