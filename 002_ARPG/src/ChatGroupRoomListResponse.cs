/*
 * Holds the ChatGroupRoomList reply as an SSvChatThread array in chat_thread_list. It stays null
 * until ParseResponse steps ServerResponseParseHelper.ParseClass_ChatGroupRoomListResponse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChatGroupRoomListResponse : ServerWebResponse
{
	public SSvChatThread[] chat_thread_list;

	public ChatGroupRoomListResponse()
	{
		chat_thread_list = null;
		__type = "ChatGroupRoomList";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_ChatGroupRoomListResponse(dictionary, this);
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
			// Yielding the inner enumerator hands each of the helper's steps to whoever drives
			// this coroutine.
			yield return en;
		}
	}
}
