/*
 * Receives the "HomeStory" reply into node_list, which stays null unless
 * ServerResponseParseHelper.ParseClass_HomeStoryResponse assigns it. ParseResponse steps that
 * enumerator and records any exception with SetException rather than throwing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HomeStoryResponse : ServerWebResponse
{
	public SSvStoryTopNode[] node_list;

	public HomeStoryResponse()
	{
		node_list = null;
		__type = "HomeStory";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_HomeStoryResponse(dictionary, this);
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
