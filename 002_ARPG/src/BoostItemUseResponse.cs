/*
 * Holds the BoostItemUse reply, boost_time and boost_title, which are 0 and null before
 * ServerResponseParseHelper parses into them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BoostItemUseResponse : ServerWebResponse
{
	public long boost_time;

	public string boost_title;

	public BoostItemUseResponse()
	{
		boost_time = 0;
		boost_title = null;
		__type = "BoostItemUse";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_BoostItemUseResponse(dictionary, this);
		while (true)
		{
			// Only MoveNext can be guarded, because yield may not appear in a try with a catch;
			// errors go to SetException.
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
