// Part of the game server's plain stand-in: an error answer (res_code and exception state as the client's handlers read them).
using System;

namespace GameServer
{
	public class GameError : Exception
	{
		public int Code;
		public int State;
		// state 1 = alert shown to the player (ServerDef.ERROR_TYPE_ALERT), 2 = fatal.
		public GameError(int code, string message, int state = 1) : base(message) { Code = code; State = state; }
	}
}
