/// <summary>
/// Argument of the gimmick coroutines started by ActionGimmickManager.Activate: the order that
/// fired, its gimmick object and whether it was reserved for a later stage.
/// </summary>
public class ActivateParam
{
	public readonly int order;
	public readonly Matching.Obj data;
	public readonly bool reserve;

	public ActivateParam (int o, Matching.Obj d, bool r)
	{
		order = o;
		data = d;
		reserve = r;
	}
}
