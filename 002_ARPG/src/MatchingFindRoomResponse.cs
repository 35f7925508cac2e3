/*
 * Receives the MatchingFindRoom reply. room_ids is null until the parse helper fills it, so
 * readers must handle null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MatchingFindRoomResponse : ServerWebResponse
{
	public long[] room_ids;

	public MatchingFindRoomResponse()
	{
		room_ids = null;
		__type = "MatchingFindRoom";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_MatchingFindRoomResponse(dictionary, this);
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
				// The exception is kept on the response and the loop stops at that step.
				SetException(e);
				break;
			}
			yield return en;
		}
	}
}
