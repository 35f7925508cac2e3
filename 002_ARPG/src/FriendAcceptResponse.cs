/*
 * Result holder for "FriendAccept"; ParseResponse walks the helper's parser and keeps a thrown
 * exception through SetException rather than passing it on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FriendAcceptResponse : ServerWebResponse
{
	public int[] datas;

	public FriendAcceptResponse()
	{
		datas = null;
		__type = "FriendAccept";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		// The helper is given this instance; datas is not set anywhere in this class.
		IEnumerator en = ServerResponseParseHelper.ParseClass_FriendAcceptResponse(dictionary, this);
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
