/*
 * Holds the "CraftShortening" reply, one SSvPlayerDataFactory that is null at construction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CraftShorteningResponse : ServerWebResponse
{
	public SSvPlayerDataFactory dat;

	public CraftShorteningResponse()
	{
		dat = null;
		__type = "CraftShortening";
	}

	/// <summary>
	/// MoveNext is called inside the try, as C# disallows yield return in a try with a catch;
	/// SetException stores a thrown exception and the enumeration ends.
	/// </summary>
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_CraftShorteningResponse(dictionary, this);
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
