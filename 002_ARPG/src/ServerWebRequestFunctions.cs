/// <summary>
/// Base of every XRequest: the request class sets both factories in its constructor
/// (ReqFactoryDelegate = RequestFactory; RespFactoryDelegate = ResponseFactory).
/// </summary>
public class ServerWebRequestFunctions
{
	public ServerWebRequestFactoryDelegate ReqFactoryDelegate;
	public ServerResponseFactoryDelegate RespFactoryDelegate;
}
