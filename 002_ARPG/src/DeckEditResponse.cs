/*
 * Holds the "DeckEdit" reply: a long array interrupt_id and an int array interrupt_reason, both
 * null at construction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DeckEditResponse : ServerWebResponse
{
	public long[] interrupt_id;

	public int[] interrupt_reason;

	public DeckEditResponse()
	{
		interrupt_id = null;
		interrupt_reason = null;
		__type = "DeckEdit";
	}

	/// <summary>
	/// yield return lives outside the try, which C# needs once a catch exists; a throw reaches
	/// SetException and stops parsing.
	/// </summary>
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_DeckEditResponse(dictionary, this);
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
