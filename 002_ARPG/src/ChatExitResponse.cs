/*
 * Holds the ChatExit reply. is_success starts at 0 until
 * ServerResponseParseHelper.ParseClass_ChatExitResponse, stepped by ParseResponse, fills it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChatExitResponse : ServerWebResponse
{
	public int is_success;

	public ChatExitResponse()
	{
		is_success = 0;
		__type = "ChatExit";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_ChatExitResponse(dictionary, this);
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
				// A parse failure is stored through SetException and stops iteration; it does not
				// propagate to whoever drives this enumerator.
				SetException(e);
				break;
			}
			yield return en;
		}
	}
}
