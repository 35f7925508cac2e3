/// <summary>Builds the ServerWebRequest of one call (every XRequest.RequestFactory).</summary>
public delegate ServerWebRequest ServerWebRequestFactoryDelegate(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs);
