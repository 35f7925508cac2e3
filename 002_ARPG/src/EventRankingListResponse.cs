/*
 * Holds the "EventRankingList" reply, an SSvRankData array set to null by the constructor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventRankingListResponse : ServerWebResponse
{
	public SSvRankData[] rank_list;

	public EventRankingListResponse()
	{
		rank_list = null;
		__type = "EventRankingList";
	}

	/// <summary>
	/// Keeps yield return outside the try, as C# requires when a catch is present; SetException
	/// takes any throw and the loop stops.
	/// </summary>
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_EventRankingListResponse(dictionary, this);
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
