/// <summary>Called with the server the answer came from; the response is ServerWebAccessManager.Instance(serverType).GetResponseData().</summary>
public delegate void ServerResponseDelegate(SERVER_TYPE serverType);
