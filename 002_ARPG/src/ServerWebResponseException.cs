using System;

/// <summary>
/// Error answered by the game server. state is one of ServerDef.ERROR_TYPE_RETRY (0),
/// ERROR_TYPE_ALERT (1), ERROR_TYPE_FATAL (2) as Boot/CommonWindow switch on it, or one of the
/// states ServerWebAccessManager routes to its ROM-update (3), data-update (4) and maintenance (5)
/// handlers.
/// </summary>
public class ServerWebResponseException : Exception
{
	public int state;

	public ServerWebResponseException(string message, int state)
		: base(message)
	{
		this.state = state;
	}
}
