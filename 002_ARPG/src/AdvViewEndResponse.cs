/*
 * Holds the AdvViewEnd reply, which carries no fields of its own, and hands parsing to
 * ServerResponseParseHelper.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdvViewEndResponse : ServerWebResponse
{
	public AdvViewEndResponse()
	{
		__type = "AdvViewEnd";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_AdvViewEndResponse(dictionary, this);
		while (true)
		{
			// C# allows no yield inside a try with a catch, so only MoveNext is guarded; a thrown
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
