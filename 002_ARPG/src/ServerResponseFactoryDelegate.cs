/// <summary>Makes the empty response object of one call (every XRequest.ResponseFactory).</summary>
public delegate ServerWebResponse ServerResponseFactoryDelegate();
