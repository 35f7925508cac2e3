/*
 * Takes the UserRename reply: is_success starts at 0, and ParseResponse steps
 * ParseClass_UserRenameResponse, yielding after each step and calling SetException and stopping if
 * a step throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UserRenameResponse : ServerWebResponse
{
	public int is_success;

	public UserRenameResponse()
	{
		is_success = 0;
		__type = "UserRename";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_UserRenameResponse(dictionary, this);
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
