// Stand-in for ES2Settings (Easy Save 2, asset-store library): per-call save options.
public class ES2Settings
{
	public enum SaveLocation { File }

	public SaveLocation saveLocation = SaveLocation.File;
	public bool encrypt;
}
