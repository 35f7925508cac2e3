/*
 * Receives the RegistAccount reply. account_id is null until the parse helper run by ParseResponse
 * sets it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RegistAccountResponse : ServerWebResponse
{
	public string account_id;

	public RegistAccountResponse()
	{
		account_id = null;
		__type = "RegistAccount";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_RegistAccountResponse(dictionary, this);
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
				// A throw from the helper is stored on the response and ends parsing.
				SetException(e);
				break;
			}
			yield return en;
		}
	}
}
