using System;
using System.Net;

/// <summary>
/// Thrown by ServerWebAccessControl when the server answers with a status other than 200.
/// </summary>
public class StatusCodeException : Exception
{
	public HttpStatusCode StatusCode;

	public StatusCodeException(string message, HttpStatusCode statusCode)
		: base(message)
	{
		StatusCode = statusCode;
	}
}
