using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Base of every XResponse. The subclass sets __type to its request's tag and overrides
/// ParseResponse; ServerWebAccessManager sets res_code and, on failure, exception.
/// </summary>
public class ServerWebResponse
{
	public string __type;
	public int res_code;
	public Exception exception;

	public ServerWebResponse()
	{
		__type = string.Empty;
		res_code = 0;
		exception = null;
	}

	public void SetException(Exception e)
	{
		exception = e;
	}

	/// <summary>
	/// The response's "__type" must name the type this object was made for.
	/// </summary>
	public bool CheckType(Dictionary<string, object> dictionary)
	{
		return dictionary.ContainsKey("__type") && (dictionary["__type"] as string) == __type;
	}

	public virtual IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		yield break;
	}
}
