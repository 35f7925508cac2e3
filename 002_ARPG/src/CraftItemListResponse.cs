/*
 * Holds the "CraftItemList" reply, an SSvGameDataFactoryItem array that is null at construction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CraftItemListResponse : ServerWebResponse
{
	public SSvGameDataFactoryItem[] itemdat;

	public CraftItemListResponse()
	{
		itemdat = null;
		__type = "CraftItemList";
	}

	/// <summary>
	/// Keeps yield return outside the try, which C# requires when a catch is present; a thrown
	/// exception is handed to SetException and the loop exits.
	/// </summary>
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_CraftItemListResponse(dictionary, this);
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
