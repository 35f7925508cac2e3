/*
 * Holds the CardLock reply, is_success, which is 0 before parsing, and ServerResponseParseHelper
 * fills it through a guarded loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CardLockResponse : ServerWebResponse
{
	public int is_success;

	public CardLockResponse()
	{
		is_success = 0;
		__type = "CardLock";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_CardLockResponse(dictionary, this);
		while (true)
		{
			// Only MoveNext is in the try, because yield is barred from a try with a catch; an
			// exception is handed to SetException.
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
