// Stand-in for NGUI's UIDrawCall (NGUI, not available here): one batch of a panel's widgets sharing a material, with the geometry they filled and its render queue.
using UnityEngine;

public class UIDrawCall
{
	public UIPanel panel;
	public Material baseMaterial;
	public int renderQueue;
	public int depthStart = int.MaxValue;
	public int depthEnd = int.MinValue;
	public BetterList<Vector3> verts = new BetterList<Vector3>();
	public BetterList<Vector2> uvs = new BetterList<Vector2>();
	public BetterList<Color32> cols = new BetterList<Color32>();

	public int finalRenderQueue { get { return renderQueue; } }
}
