/*
 * Holds the "FriendDeny" reply; ParseResponse advances the helper one step at a time and yields
 * after each.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FriendDenyResponse : ServerWebResponse
{
	public int[] datas;

	public FriendDenyResponse()
	{
		datas = null;
		__type = "FriendDeny";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_FriendDenyResponse(dictionary, this);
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
				// After SetException the loop ends, so the remaining parser steps are not run.
				SetException(e);
				break;
			}
			yield return en;
		}
	}
}
