/*
 * Holds the ChatStart reply as an int array in black_list. It stays null until ParseResponse steps
 * ServerResponseParseHelper.ParseClass_ChatStartResponse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChatStartResponse : ServerWebResponse
{
	public int[] black_list;

	public ChatStartResponse()
	{
		black_list = null;
		__type = "ChatStart";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_ChatStartResponse(dictionary, this);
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
			// There is one yield for each successful helper step.
			yield return en;
		}
	}
}
