/*
 * Holds the CardEvolve reply, evo_data, which starts null and is parsed by
 * ServerResponseParseHelper step by step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CardEvolveResponse : ServerWebResponse
{
	public SSvEvoOrderData evo_data;

	public CardEvolveResponse()
	{
		evo_data = null;
		__type = "CardEvolve";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_CardEvolveResponse(dictionary, this);
		while (true)
		{
			// Only MoveNext is guarded, since yield cannot go in a try with a catch; an exception
			// is stored via SetException and ends parsing.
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
