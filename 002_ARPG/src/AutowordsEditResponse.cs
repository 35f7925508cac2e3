/*
 * Holds the AutowordsEdit reply, which has no fields of its own, and delegates parsing to
 * ServerResponseParseHelper.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AutowordsEditResponse : ServerWebResponse
{
	public AutowordsEditResponse()
	{
		__type = "AutowordsEdit";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_AutowordsEditResponse(dictionary, this);
		while (true)
		{
			// The try wraps only MoveNext because yield cannot appear in a try with a catch; an
			// exception goes to SetException and ends parsing.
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
