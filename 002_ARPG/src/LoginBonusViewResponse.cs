/*
 * Holds the LoginBonusView reply. login_bonus_data is null from construction until the parse
 * helper fills it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoginBonusViewResponse : ServerWebResponse
{
	public SSvLoginBonus login_bonus_data;

	public LoginBonusViewResponse()
	{
		login_bonus_data = null;
		__type = "LoginBonusView";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_LoginBonusViewResponse(dictionary, this);
		while (true)
		{
			try
			{
				// Only MoveNext sits in the try, because C# does not allow yield return inside a
				// try that has a catch.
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
