/*
 * Receives the reward list from a ring change shop purchase. ParseResponse advances the helper's
 * ParseClass_RingChangeShopBuyResponse one step at a time and yields it after each step. Any
 * exception thrown by a step is recorded with SetException instead of escaping.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RingChangeShopBuyResponse : ServerWebResponse
{
	public SSvRewardData[] reward_data_list;

	public RingChangeShopBuyResponse()
	{
		reward_data_list = null;
		__type = "RingChangeShopBuy";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_RingChangeShopBuyResponse(dictionary, this);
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
