/*
 * Carries the two integer fields of the "CpInfo" reply, both zeroed in the constructor before
 * parsing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CpInfoResponse : ServerWebResponse
{
	public int buy;

	public int free;

	public CpInfoResponse()
	{
		buy = 0;
		free = 0;
		__type = "CpInfo";
	}

	/// <summary>
	/// yield return stays outside the try because C# forbids it in a try with a catch; exceptions
	/// go to SetException and end parsing.
	/// </summary>
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_CpInfoResponse(dictionary, this);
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
