/*
 * Holds the ChatGroupRoomJoin reply. is_already_free and join_room start at 0 and message starts
 * at null, and ServerResponseParseHelper.ParseClass_ChatGroupRoomJoinResponse fills them as
 * ParseResponse steps it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChatGroupRoomJoinResponse : ServerWebResponse
{
	public int is_already_free;

	public long join_room;

	public string message;

	public ChatGroupRoomJoinResponse()
	{
		is_already_free = 0;
		join_room = 0;
		message = null;
		__type = "ChatGroupRoomJoin";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_ChatGroupRoomJoinResponse(dictionary, this);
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
				// The failure is recorded on the response and is not rethrown.
				SetException(e);
				break;
			}
			yield return en;
		}
	}
}
