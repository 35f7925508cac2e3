/*
 * Takes the TutorialStep reply with no fields beyond __type. ParseResponse steps
 * ParseClass_TutorialStepResponse, yields after each step, and on an exception calls SetException
 * and stops.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialStepResponse : ServerWebResponse
{
	public TutorialStepResponse()
	{
		__type = "TutorialStep";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_TutorialStepResponse(dictionary, this);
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
