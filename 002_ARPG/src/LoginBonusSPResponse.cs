/*
 * Receives the LoginBonusSP reply as an array in login_bonus_sp_list, which stays null until
 * ParseResponse's helper assigns it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoginBonusSPResponse : ServerWebResponse
{
	public SSvLoginBonusSp[] login_bonus_sp_list;

	public LoginBonusSPResponse()
	{
		login_bonus_sp_list = null;
		__type = "LoginBonusSP";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_LoginBonusSPResponse(dictionary, this);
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
			// The helper enumerator itself is yielded, not its Current value, so the caller sees
			// one step per helper step.
			yield return en;
		}
	}
}
