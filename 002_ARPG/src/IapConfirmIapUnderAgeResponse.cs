/*
 * Receives the "IapConfirmIapUnderAge" reply, which declares no fields of its own. ParseResponse
 * still runs ServerResponseParseHelper.ParseClass_IapConfirmIapUnderAgeResponse and stores any
 * exception through SetException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IapConfirmIapUnderAgeResponse : ServerWebResponse
{
	public IapConfirmIapUnderAgeResponse()
	{
		__type = "IapConfirmIapUnderAge";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_IapConfirmIapUnderAgeResponse(dictionary, this);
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
