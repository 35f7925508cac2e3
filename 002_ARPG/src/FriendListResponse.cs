/*
 * Reply object for "FriendList", with datas an array of SSvFriendData; parsing runs through the
 * generated helper, and any exception is caught and stored with SetException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FriendListResponse : ServerWebResponse
{
	public SSvFriendData[] datas;

	public FriendListResponse()
	{
		datas = null;
		__type = "FriendList";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_FriendListResponse(dictionary, this);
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
			yield return en;
		}
	}
}
