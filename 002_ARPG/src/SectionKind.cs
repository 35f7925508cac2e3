/// <summary>Master data section ids for GetBaseDataRequest used by the debug stage model.</summary>
public class SectionKind
{
	/// <summary>The stage table.</summary>
	public const int STAGE = 31;
}
