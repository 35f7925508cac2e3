/*
 * Response object for "EventRankingUserData": ParseResponse runs the generated parser one step at
 * a time and records any exception it throws on the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventRankingUserDataResponse : ServerWebResponse
{
	public SSvRankUserData user_data;

	public EventRankingUserDataResponse()
	{
		user_data = null;
		__type = "EventRankingUserData";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_EventRankingUserDataResponse(dictionary, this);
		while (true)
		{
			try
			{
				// Only MoveNext sits in the try, because C# allows no yield return inside a try
				// that has a catch.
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
