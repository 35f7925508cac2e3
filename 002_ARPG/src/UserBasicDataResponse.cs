/*
 * Takes the UserBasicData reply into player_basic, which starts null. ParseResponse steps
 * ParseClass_UserBasicDataResponse, yields en after each successful step, and on an exception
 * calls SetException and ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UserBasicDataResponse : ServerWebResponse
{
	public SSvPlayerBasicData player_basic;

	public UserBasicDataResponse()
	{
		player_basic = null;
		__type = "UserBasicData";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_UserBasicDataResponse(dictionary, this);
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
