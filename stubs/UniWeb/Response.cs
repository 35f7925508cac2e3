// Stand-in for HTTP.Response (UniWeb HTTP client, asset-store library): status line, headers and body of a finished request.
namespace HTTP
{
	public class Response
	{
		public int status;
		public string message;
		public Headers headers;
		readonly byte[] body;

		public byte[] Bytes { get { return body; } }

		internal Response(int status, string message, Headers headers, byte[] body)
		{
			this.status = status;
			this.message = message ?? "";
			this.headers = headers;
			this.body = body ?? new byte[0];
		}
	}
}
