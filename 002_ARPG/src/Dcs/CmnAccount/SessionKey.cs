global using CmnAccount = Dcs.CmnAccount;
global using SessionKey = Dcs.CmnAccount.SessionKey;

namespace Dcs.CmnAccount
{
	/// <summary>
	/// Session key of the old (Dcs) account layer. The current server layer keeps the session in a
	/// cookie, so a key carries nothing (UserStatus.sKey warns against using it); it is only put into
	/// the old request tables.
	/// </summary>
	public class SessionKey
	{
	}
}
