/*
 * Holds the ChatGetMemberList reply as an SSvFriendData array. It stays null until ParseResponse
 * runs ServerResponseParseHelper.ParseClass_ChatGetMemberListResponse over the dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChatGetMemberListResponse : ServerWebResponse
{
	public SSvFriendData[] member_list;

	public ChatGetMemberListResponse()
	{
		member_list = null;
		__type = "ChatGetMemberList";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_ChatGetMemberListResponse(dictionary, this);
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
			// The helper's enumerator is yielded after each successful step, so the driver
			// advances parsing one step per iteration.
			yield return en;
		}
	}
}
