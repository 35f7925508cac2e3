/*
 * Holds the CommonAccountTransferPasswordRegist reply. limit_time is a long that starts at 0 and
 * is filled when ParseResponse steps
 * ServerResponseParseHelper.ParseClass_CommonAccountTransferPasswordRegistResponse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CommonAccountTransferPasswordRegistResponse : ServerWebResponse
{
	public long limit_time;

	public CommonAccountTransferPasswordRegistResponse()
	{
		limit_time = 0;
		__type = "CommonAccountTransferPasswordRegist";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_CommonAccountTransferPasswordRegistResponse(dictionary, this);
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
				// The exception is kept on the response and does not escape the coroutine.
				SetException(e);
				break;
			}
			yield return en;
		}
	}
}
