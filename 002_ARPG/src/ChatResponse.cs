/*
 * Holds the Chat reply as an SSvChatRecord array in chat_record_list. It stays null until
 * ParseResponse steps ServerResponseParseHelper.ParseClass_ChatResponse over the dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChatResponse : ServerWebResponse
{
	public SSvChatRecord[] chat_record_list;

	public ChatResponse()
	{
		chat_record_list = null;
		__type = "Chat";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_ChatResponse(dictionary, this);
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
				// A helper exception is stored on the response and is not thrown.
				SetException(e);
				break;
			}
			yield return en;
		}
	}
}
