/*
 * Receives the MatchingCreateRoom reply. room stays null unless the parse helper assigns it during
 * ParseResponse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MatchingCreateRoomResponse : ServerWebResponse
{
	public SSvMatchingRoom room;

	public MatchingCreateRoomResponse()
	{
		room = null;
		__type = "MatchingCreateRoom";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_MatchingCreateRoomResponse(dictionary, this);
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
				// Storing the exception and breaking ends this enumerator normally, so a caller
				// stepping it sees completion, not a throw.
				SetException(e);
				break;
			}
			yield return en;
		}
	}
}
