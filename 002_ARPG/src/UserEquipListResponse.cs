/*
 * Takes the UserEquipList reply into equip_param, which is null at first. ParseResponse steps
 * ParseClass_UserEquipListResponse, yields en after each step that succeeds, and on an exception
 * calls SetException and stops.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UserEquipListResponse : ServerWebResponse
{
	public SSvActionEquip[] equip_param;

	public UserEquipListResponse()
	{
		equip_param = null;
		__type = "UserEquipList";
	}

	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_UserEquipListResponse(dictionary, this);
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
