/*
 * Takes the TutorialSave reply and holds no fields beyond __type. ParseResponse steps
 * ParseClass_TutorialSaveResponse and turns a thrown exception into a SetException call and an
 * early end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialSaveResponse : ServerWebResponse
{
	public TutorialSaveResponse()
	{
		__type = "TutorialSave";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_TutorialSaveResponse(dictionary, this);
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
