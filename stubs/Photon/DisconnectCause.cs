// Stand-in for DisconnectCause (Photon PUN classic): the reason passed to OnConnectionFail / OnFailedToConnectToPhoton.
public enum DisconnectCause
{
	ExceptionOnConnect,
	SecurityExceptionOnConnect,
	TimeoutDisconnect,
	InternalReceiveException,
	DisconnectByServer,
	DisconnectByServerLogic,
	DisconnectByServerUserLimit,
	Exception,
	InvalidRegion,
	MaxCcuReached,
	InvalidAuthentication,
	AuthenticationTicketExpired
}
