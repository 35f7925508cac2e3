/*
 * Holds the "CraftItemExec" reply, one SSvPlayerDataFactory left null by the constructor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CraftItemExecResponse : ServerWebResponse
{
	public SSvPlayerDataFactory dat;

	public CraftItemExecResponse()
	{
		dat = null;
		__type = "CraftItemExec";
	}

	/// <summary>
	/// MoveNext runs inside the try because C# disallows yield return in a try with a catch; on a
	/// throw SetException records it and parsing stops without rethrowing.
	/// </summary>
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_CraftItemExecResponse(dictionary, this);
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
