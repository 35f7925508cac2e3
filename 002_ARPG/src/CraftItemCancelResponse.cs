/*
 * Holds the "CraftItemCancel" reply, a single SSvPlayerDataFactory reference that is null before
 * parsing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CraftItemCancelResponse : ServerWebResponse
{
	public SSvPlayerDataFactory dat;

	public CraftItemCancelResponse()
	{
		dat = null;
		__type = "CraftItemCancel";
	}

	/// <summary>
	/// Calls MoveNext inside the try, as C# bars yield return there when a catch is present; a
	/// throw is kept via SetException and ends the loop.
	/// </summary>
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_CraftItemCancelResponse(dictionary, this);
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
