/*
 * Receives the "IapUserAgeChangeExec" reply, which declares no fields of its own. ParseResponse
 * runs ServerResponseParseHelper.ParseClass_IapUserAgeChangeExecResponse and stores any exception
 * through SetException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IapUserAgeChangeExecResponse : ServerWebResponse
{
	public IapUserAgeChangeExecResponse()
	{
		__type = "IapUserAgeChangeExec";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_IapUserAgeChangeExecResponse(dictionary, this);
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
