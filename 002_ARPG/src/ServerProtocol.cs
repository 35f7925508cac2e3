/// <summary>
/// Values of the server protocol that the client hands on as plain ints.
/// </summary>
public class ServerProtocol
{
	public class IapCpBuyCheckResponse
	{
		public class CpBuyStatus
		{
			public const int NO_FREE = 0;
			public const int FREE = 1;
			public const int ALREADY_FREE = 2;
		}
	}
}
