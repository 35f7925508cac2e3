using UnityEngine;

/// <summary>
/// Entry of every server call (ServerComm.Request): builds the ServerWebRequest through the
/// request class's factory and queues it on the manager of the request's server. The component
/// lives on "webaccess_facade", the parent of the managers, and keeps them over scene loads.
/// </summary>
public class ServerWebRequestFacade : MonoBehaviour
{
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	public static void Request(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebRequestFunctions funcs, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal)
	{
		ServerWebRequest request = funcs.ReqFactoryDelegate(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs);
		ServerWebAccessManager.Instance(request.ServerType).AddRequest(request);
	}
}
