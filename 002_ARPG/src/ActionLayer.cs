/// <summary>Unity layer indices used by the action scene's raycasts.</summary>
public class ActionLayer
{
	/// <summary>The stage (field) layer: ARPG.Action.Layer.ID.Stage.</summary>
	public const int FIELD = (int)ARPG.Action.Layer.ID.Stage;
}
