/// <summary>Success callback of ServerComm.Request&lt;T&gt;.</summary>
public delegate void ServerCommRequestCallback<T>(T response) where T : ServerWebResponse;
