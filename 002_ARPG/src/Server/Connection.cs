namespace Server
{
	/// <summary>
	/// Starts one exchange of the old connection layer (Dorbetor.Http), e.g. a reconnect of a
	/// handler that failed before.
	/// </summary>
	public static class Connection
	{
		public static void start(Dorbetor.HttpHandler hdl)
		{
			Dorbetor.Http.Send(hdl);
		}
	}
} // namespace Server
