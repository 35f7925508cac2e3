/*
 * Takes the SetMainDeck reply: is_success starts at 0, and ParseResponse steps
 * ParseClass_SetMainDeckResponse, yields en after each step, and on an exception calls
 * SetException and ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SetMainDeckResponse : ServerWebResponse
{
	public int is_success;

	public SetMainDeckResponse()
	{
		is_success = 0;
		__type = "SetMainDeck";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_SetMainDeckResponse(dictionary, this);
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
