/*
 * Holds the "EventRankingRewardData" reply, an SSvRankRewardData array that starts null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventRankingRewardDataResponse : ServerWebResponse
{
	public SSvRankRewardData[] reward_data;

	public EventRankingRewardDataResponse()
	{
		reward_data = null;
		__type = "EventRankingRewardData";
	}

	/// <summary>
	/// Only MoveNext is inside the try because C# rejects yield return in a try with a catch; a
	/// throw goes to SetException and ends parsing without propagating.
	/// </summary>
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_EventRankingRewardDataResponse(dictionary, this);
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
