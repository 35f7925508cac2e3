/*
 * Holds the "CraftShopUpgradeExec" reply, one SSvPlayerDataFactory that the constructor sets to
 * null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CraftShopUpgradeExecResponse : ServerWebResponse
{
	public SSvPlayerDataFactory dat;

	public CraftShopUpgradeExecResponse()
	{
		dat = null;
		__type = "CraftShopUpgradeExec";
	}

	/// <summary>
	/// The try wraps only MoveNext because C# rejects yield return inside a try with a catch; a
	/// throw is passed to SetException and ends the enumeration quietly.
	/// </summary>
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_CraftShopUpgradeExecResponse(dictionary, this);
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
