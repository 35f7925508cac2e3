/*
 * Response type for the LineRegistLineAccount call. It adds no fields, and ParseResponse steps the
 * matching parse helper, storing any exception the helper throws through SetException instead of
 * letting it escape.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LineRegistLineAccountResponse : ServerWebResponse
{
	public LineRegistLineAccountResponse()
	{
		__type = "LineRegistLineAccount";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_LineRegistLineAccountResponse(dictionary, this);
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
