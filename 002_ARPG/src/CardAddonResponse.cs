/*
 * Holds the CardAddon reply of is_success, money and cutinType, all of which are 0 before parsing
 * by ServerResponseParseHelper.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CardAddonResponse : ServerWebResponse
{
	public int is_success;

	public int money;

	public int cutinType;

	public CardAddonResponse()
	{
		is_success = 0;
		money = 0;
		cutinType = 0;
		__type = "CardAddon";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_CardAddonResponse(dictionary, this);
		while (true)
		{
			// yield is not allowed inside a try with a catch, so only MoveNext is wrapped; an
			// exception is stored by SetException and parsing ends.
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
