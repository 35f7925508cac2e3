/*
 * Holds the CardList reply, the card and equiped arrays, which are both null before
 * ServerResponseParseHelper parses into them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CardListResponse : ServerWebResponse
{
	public SSvCardData[] card;

	public SSvEquipData[] equiped;

	public CardListResponse()
	{
		card = null;
		equiped = null;
		__type = "CardList";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_CardListResponse(dictionary, this);
		while (true)
		{
			// The try covers only MoveNext, as C# forbids yield inside a try with a catch; an
			// exception goes to SetException and stops parsing.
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
