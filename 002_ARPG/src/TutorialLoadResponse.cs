/*
 * Takes the TutorialLoad reply: flags starts null, and ParseResponse steps
 * ParseClass_TutorialLoadResponse, yields en after each step that succeeds, and on an exception
 * calls SetException and stops.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialLoadResponse : ServerWebResponse
{
	public SSvTutorialFlag[] flags;

	public TutorialLoadResponse()
	{
		flags = null;
		__type = "TutorialLoad";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_TutorialLoadResponse(dictionary, this);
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
