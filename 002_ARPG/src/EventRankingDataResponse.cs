/*
 * Holds the "EventRankingData" reply, one SSvEventData reference that is null at construction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventRankingDataResponse : ServerWebResponse
{
	public SSvEventData event_data;

	public EventRankingDataResponse()
	{
		event_data = null;
		__type = "EventRankingData";
	}

	/// <summary>
	/// MoveNext is called in the try because C# forbids yield return in a try with a catch; a
	/// thrown exception is kept via SetException and parsing ends.
	/// </summary>
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_EventRankingDataResponse(dictionary, this);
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
