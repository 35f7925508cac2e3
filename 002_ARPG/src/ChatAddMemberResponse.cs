/*
 * Holds the ChatAddMember reply, is_success, which is 0 before parsing, and
 * ServerResponseParseHelper fills it through a guarded step loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChatAddMemberResponse : ServerWebResponse
{
	public int is_success;

	public ChatAddMemberResponse()
	{
		is_success = 0;
		__type = "ChatAddMember";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_ChatAddMemberResponse(dictionary, this);
		while (true)
		{
			// The try wraps only MoveNext because yield cannot sit in a try with a catch; an
			// exception goes to SetException and stops iteration.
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
			yield return en;
		}
	}
}
