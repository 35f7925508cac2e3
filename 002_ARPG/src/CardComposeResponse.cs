/*
 * Holds the CardCompose reply, order_train, which starts null and is parsed by
 * ServerResponseParseHelper through a guarded step loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CardComposeResponse : ServerWebResponse
{
	public SSvTrainOrderData order_train;

	public CardComposeResponse()
	{
		order_train = null;
		__type = "CardCompose";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_CardComposeResponse(dictionary, this);
		while (true)
		{
			// Only MoveNext sits in the try, since C# forbids yield in a try with a catch; an
			// exception reaches SetException and stops the loop.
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
