/*
 * Holds the "CraftItemReceive" reply: one SSvPlayerDataCompleteFactory, a different type from the
 * other craft replies, null at construction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CraftItemReceiveResponse : ServerWebResponse
{
	public SSvPlayerDataCompleteFactory dat;

	public CraftItemReceiveResponse()
	{
		dat = null;
		__type = "CraftItemReceive";
	}

	/// <summary>
	/// MoveNext sits in the try since C# forbids yield return there; SetException keeps any throw
	/// and parsing ends.
	/// </summary>
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_CraftItemReceiveResponse(dictionary, this);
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
