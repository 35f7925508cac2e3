/*
 * Holds the ChatNewMessage reply as one SSvChatNewMessage in new_message. It stays null until
 * ParseResponse steps ServerResponseParseHelper.ParseClass_ChatNewMessageResponse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChatNewMessageResponse : ServerWebResponse
{
	public SSvChatNewMessage new_message;

	public ChatNewMessageResponse()
	{
		new_message = null;
		__type = "ChatNewMessage";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_ChatNewMessageResponse(dictionary, this);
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
				// After SetException the loop breaks, so no further helper steps run and
				// new_message keeps whatever was set before the failure.
				SetException(e);
				break;
			}
			yield return en;
		}
	}
}
