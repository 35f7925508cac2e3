/*
 * Holds the CardSell reply, total_flora and total_rare_stone, which are both 0 before
 * ServerResponseParseHelper parses into them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CardSellResponse : ServerWebResponse
{
	public int total_flora;

	public int total_rare_stone;

	public CardSellResponse()
	{
		total_flora = 0;
		total_rare_stone = 0;
		__type = "CardSell";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_CardSellResponse(dictionary, this);
		while (true)
		{
			// Only MoveNext is guarded, since C# forbids yield in a try with a catch; an exception
			// is recorded by SetException and ends the loop.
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
