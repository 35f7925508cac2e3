/*
 * Holds the ChatGroupRoomCreate reply as one SSvChatThread in chat_thread. It stays null until
 * ParseResponse steps ServerResponseParseHelper.ParseClass_ChatGroupRoomCreateResponse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChatGroupRoomCreateResponse : ServerWebResponse
{
	public SSvChatThread chat_thread;

	public ChatGroupRoomCreateResponse()
	{
		chat_thread = null;
		__type = "ChatGroupRoomCreate";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_ChatGroupRoomCreateResponse(dictionary, this);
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
				// Catching here keeps a helper exception inside the response object, and the loop
				// then ends as if parsing had finished.
				SetException(e);
				break;
			}
			yield return en;
		}
	}
}
