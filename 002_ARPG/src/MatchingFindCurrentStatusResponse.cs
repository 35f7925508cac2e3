/*
 * Holds the MatchingFindCurrentStatus reply in ten public fields. The constructor zeroes or nulls
 * all of them before ParseResponse runs the parse helper to fill them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MatchingFindCurrentStatusResponse : ServerWebResponse
{
	public long room_id;

	public int dungeon_id;

	public int is_open;

	public string actor_name;

	public string quest_name;

	public long user_id;

	public int reload_time;

	public SSvQuestBonus bonus;

	public int tower_lv;

	public int stp;

	public MatchingFindCurrentStatusResponse()
	{
		// Numbers start at 0 and references at null, so a field the helper does not set reads as 0
		// or null, the same as a zero that was actually sent.
		room_id = 0;
		dungeon_id = 0;
		is_open = 0;
		actor_name = null;
		quest_name = null;
		user_id = 0;
		reload_time = 0;
		bonus = null;
		tower_lv = 0;
		stp = 0;
		__type = "MatchingFindCurrentStatus";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_MatchingFindCurrentStatusResponse(dictionary, this);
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
