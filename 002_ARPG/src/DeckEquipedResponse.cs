/*
 * Holds the "DeckEquiped" reply: an integer id and two float values, all zeroed in the
 * constructor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DeckEquipedResponse : ServerWebResponse
{
	public int weapon_base_id;

	public float atk_speed;

	public float move_speed;

	public DeckEquipedResponse()
	{
		weapon_base_id = 0;
		atk_speed = 0f;
		move_speed = 0f;
		__type = "DeckEquiped";
	}

	/// <summary>
	/// MoveNext is stepped inside the try since C# bars yield return in a try with a catch;
	/// SetException records any throw and the loop ends without rethrowing.
	/// </summary>
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_DeckEquipedResponse(dictionary, this);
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
