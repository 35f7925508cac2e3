/*
 * Holds the ChatEntry reply. key and room_list start null and are filled when ParseResponse steps
 * ServerResponseParseHelper.ParseClass_ChatEntryResponse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChatEntryResponse : ServerWebResponse
{
	public string key;

	public string[] room_list;

	public ChatEntryResponse()
	{
		key = null;
		room_list = null;
		__type = "ChatEntry";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_ChatEntryResponse(dictionary, this);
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
			// The yield sits outside the try because C# allows no yield inside a try that has a
			// catch.
			yield return en;
		}
	}
}
