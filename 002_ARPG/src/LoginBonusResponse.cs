/*
 * Receives the LoginBonus reply. ParseResponse drives the parse helper that fills
 * login_bonus_data, which otherwise stays null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoginBonusResponse : ServerWebResponse
{
	public SSvLoginBonus login_bonus_data;

	public LoginBonusResponse()
	{
		login_bonus_data = null;
		__type = "LoginBonus";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_LoginBonusResponse(dictionary, this);
		while (true)
		{
			try
			{
				// An exception from the helper is stored with SetException and ends the loop
				// rather than reaching the caller.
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
