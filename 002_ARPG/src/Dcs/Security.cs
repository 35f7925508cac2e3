namespace Dcs
{
	/// <summary>
	/// Transfer security settings of the old (Dcs) access layer.
	/// </summary>
	public class Security
	{
		public enum Mode {
			X_OR
		}
	}
}
