/*
 * Receives the NormalShopBuy reply. reward_data_list is an array left null at construction and
 * filled, if at all, by the parse helper.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NormalShopBuyResponse : ServerWebResponse
{
	public SSvRewardData[] reward_data_list;

	public NormalShopBuyResponse()
	{
		reward_data_list = null;
		__type = "NormalShopBuy";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_NormalShopBuyResponse(dictionary, this);
		while (true)
		{
			try
			{
				// Only MoveNext is guarded, because C# does not allow yield inside a try that has
				// a catch.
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
