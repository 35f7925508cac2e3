/*
 * Receives the "Home" reply. state, home_badge_data, server_time and server_speed start as null or
 * 0 and keep those values unless ServerResponseParseHelper.ParseClass_HomeResponse assigns them.
 * ParseResponse steps that helper's enumerator and turns any exception into SetException instead
 * of a throw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HomeResponse : ServerWebResponse
{
	public SSvPlayerState state;

	public SSvHomeBadge home_badge_data;

	public long server_time;

	public int server_speed;

	public HomeResponse()
	{
		state = null;
		home_badge_data = null;
		server_time = 0;
		server_speed = 0;
		__type = "Home";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_HomeResponse(dictionary, this);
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
