/*
 * Holds the AdvView reply, a node_list array that starts null, and parses it through
 * ServerResponseParseHelper one step at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdvViewResponse : ServerWebResponse
{
	public SSvStoryTopNode[] node_list;

	public AdvViewResponse()
	{
		node_list = null;
		__type = "AdvView";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_AdvViewResponse(dictionary, this);
		while (true)
		{
			// Only MoveNext is inside the try because C# forbids yield in a try with a catch; an
			// exception is recorded via SetException and stops the loop.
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
