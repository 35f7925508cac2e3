/*
 * Reply holder for "ExtendLimit"; ParseResponse drives the generated parser step by step and
 * passes a thrown exception to SetException instead of letting it escape.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExtendLimitResponse : ServerWebResponse
{
	public SSvExtendLimit dat;

	public ExtendLimitResponse()
	{
		dat = null;
		__type = "ExtendLimit";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_ExtendLimitResponse(dictionary, this);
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
			// Yields the inner enumerator after each step it takes.
			yield return en;
		}
	}
}
