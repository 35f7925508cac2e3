/*
 * Holds the "EventRewardList" reply; ParseResponse runs ServerResponseParseHelper's parser one
 * step per iteration, yields between steps and stops on the first exception.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventRewardListResponse : ServerWebResponse
{
	/// <summary>
	/// Starts null; nothing in this class sets it, and the parser is given this instance.
	/// </summary>
	public SSvShopData shop_data;

	public EventRewardListResponse()
	{
		shop_data = null;
		__type = "EventRewardList";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_EventRewardListResponse(dictionary, this);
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
