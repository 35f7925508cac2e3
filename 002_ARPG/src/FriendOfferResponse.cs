/*
 * Receives the "FriendOffer" reply into rets by stepping ServerResponseParseHelper's parser; an
 * exception from it goes to SetException and ends the parse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FriendOfferResponse : ServerWebResponse
{
	public int[] rets;

	public FriendOfferResponse()
	{
		rets = null;
		__type = "FriendOffer";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_FriendOfferResponse(dictionary, this);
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
