/*
 * Takes the UserRecoverAp reply: is_success starts at 0, and ParseResponse steps
 * ParseClass_UserRecoverApResponse, yields after each step, and on an exception calls SetException
 * and ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UserRecoverApResponse : ServerWebResponse
{
	public int is_success;

	public UserRecoverApResponse()
	{
		is_success = 0;
		__type = "UserRecoverAp";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_UserRecoverApResponse(dictionary, this);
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
