/*
 * Holds the CommonGetAccountTransferInfo reply. transfer_id starts null and limit_time starts at 0
 * until ParseResponse steps
 * ServerResponseParseHelper.ParseClass_CommonGetAccountTransferInfoResponse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CommonGetAccountTransferInfoResponse : ServerWebResponse
{
	public string transfer_id;

	public long limit_time;

	public CommonGetAccountTransferInfoResponse()
	{
		transfer_id = null;
		limit_time = 0;
		__type = "CommonGetAccountTransferInfo";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_CommonGetAccountTransferInfoResponse(dictionary, this);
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
			// Each successful step yields the helper's enumerator, so the driver advances parsing
			// one step at a time.
			yield return en;
		}
	}
}
