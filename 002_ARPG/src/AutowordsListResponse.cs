/*
 * Holds the AutowordsList reply; awords starts null, and ServerResponseParseHelper parses into it
 * while the loop steps through.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AutowordsListResponse : ServerWebResponse
{
	public SSvAutoWord[] awords;

	public AutowordsListResponse()
	{
		awords = null;
		__type = "AutowordsList";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_AutowordsListResponse(dictionary, this);
		while (true)
		{
			// Only MoveNext is guarded, since C# forbids yield in a try with a catch; an exception
			// is passed to SetException and stops iteration.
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
