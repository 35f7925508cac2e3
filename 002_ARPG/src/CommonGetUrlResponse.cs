/*
 * Carries the "CommonGetUrl" reply: several URL strings, a version string, two integers and a key,
 * all reset in the constructor and then filled in by a parse enumerator from the helper.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CommonGetUrlResponse : ServerWebResponse
{
	public string base_data_url;

	public string asset_bundle_url;

	public string chat_url;

	public string notice_url;

	public string help_url;

	public string asset_bundle_ver;

	public int line_tgt;

	public int line_log;

	public string matching_key;

	public CommonGetUrlResponse()
	{
		base_data_url = null;
		asset_bundle_url = null;
		chat_url = null;
		notice_url = null;
		help_url = null;
		asset_bundle_ver = null;
		line_tgt = 0;
		line_log = 0;
		matching_key = null;
		__type = "CommonGetUrl";
	}

	/// <summary>
	/// Steps the helper enumerator with MoveNext inside the try, since C# allows no yield return in
	/// a try that has a catch; a throw goes to SetException and stops parsing without rethrowing.
	/// </summary>
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_CommonGetUrlResponse(dictionary, this);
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
