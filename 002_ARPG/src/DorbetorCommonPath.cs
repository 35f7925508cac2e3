/// <summary>
/// Root of the Add Component menu path under which the Dorbetor components are listed.
/// </summary>
public static class DorbetorCommonPath
{
	public const string ComponentMenuPath = "Dorbetor";
}
