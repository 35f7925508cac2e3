/*
 * Carries the Login reply in login, which is null until the parse helper run by ParseResponse sets
 * it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoginResponse : ServerWebResponse
{
	public SSvLogin login;

	public LoginResponse()
	{
		login = null;
		__type = "Login";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_LoginResponse(dictionary, this);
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
				// A failure is recorded on the response, and parsing stops.
				SetException(e);
				break;
			}
			yield return en;
		}
	}
}
