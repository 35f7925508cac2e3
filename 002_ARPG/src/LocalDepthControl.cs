using UnityEngine;

/// <summary>
/// <para>similar to the NGUI's Panel, but UISprite or DetailedSprite in the children object</para>
/// <para>which have the same depth, follow by Z(small is first)</para>
/// </summary>
public class LocalDepthControl : MonoBehaviour
{
    /// <summary>
    /// Children's sprite start depth (UISprite or DetailedSprite in the NGUI).
    /// </summary>
    public int BottomDepth;
    /// <summary>
    /// Child 's sprite.
    /// </summary>
    public UIWidget[] WidgetList;
    /// <summary>Should reset every LateUpdate.</summary>
    public bool IgnoreUpdate = true;

    void Awake()
    {
        if (this.WidgetList.Length == 0)
            this.WidgetList = this.gameObject.GetComponentsInChildren<UIWidget>();
		
		SetDepth();
    }

    void LateUpdate()
    {
        if (IgnoreUpdate)
			SetDepth();
    }

    /// <summary>
    /// <para>Soret Function. X smalle is first.</para> 
    /// <para>Append a depth value as an increment from the Bottom Depth(BottomDepth).</para> 
    /// </summary>
    public void SetDepth()
    {
        int childrenCount = this.WidgetList.Length;

		// Sort by z
        for (int c = 0; c < childrenCount - 1; c++)
        {
            for (int d = childrenCount - 1; d > c; d--)
            {
                if (this.WidgetList[d].transform.position.z > this.WidgetList[d - 1].transform.position.z)
                {
                    UIWidget tWidget = this.WidgetList[d];
                    this.WidgetList[d] = this.WidgetList[d - 1];
                    this.WidgetList[d - 1] = tWidget;
                }
            }
        }

		int depth = BottomDepth;
        foreach (UIWidget widget in this.WidgetList)
        {
            widget.depth = depth++;
        }
    }
	

    /// <summary>
    /// Renumbers depths from the new bottom in the current list order without sorting again.
    /// </summary>
    public void ResetBottom(int _bottom)
    {
        this.BottomDepth = _bottom;

        int depth = BottomDepth;

        foreach (UIWidget widget in this.WidgetList)
        {
            widget.depth = depth++;
        }
    }
}
