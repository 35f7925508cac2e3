/*
 * Response for MatchingDeleteCurrentStatus. It declares no data fields, yet ParseResponse still
 * runs its parse helper over the reply.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MatchingDeleteCurrentStatusResponse : ServerWebResponse
{
	public MatchingDeleteCurrentStatusResponse()
	{
		__type = "MatchingDeleteCurrentStatus";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_MatchingDeleteCurrentStatusResponse(dictionary, this);
		while (true)
		{
			try
			{
				// C# does not allow yield return in a try with a catch, hence the try block that
				// holds only MoveNext.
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
