namespace Dcs
{
	/// <summary>
	/// Answer of an old (Dcs) server read: err = error code (double) or null, data = payload
	/// (Hashtable / ArrayList / double / string / bool).
	/// </summary>
	public class Rpc
	{
		public object err;
		public object data;
	}
}
