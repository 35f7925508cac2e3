/*
 * Ring of panels that turns around its X axis to bring the panel at NowValue forward. Start splits
 * 360 degrees evenly among the panels. FixedUpdate turns the ring by the gap between the goal
 * angle and PanelRotX, capped at 1080 degrees per second and always by a negative angle. It tracks
 * the turned amount in PanelRotX, kept within 0 to 360. LateUpdate then resets each panel's world
 * rotation so the panels stay upright, and SetValue, IncValue and DecValue wrap NowValue around
 * the panel count.
 */
using UnityEngine;

public class EquipRingBtn : MonoBehaviour 
{
	/** パネル情報 */
	public Transform[] Panel;
	/** 半径 */
	public float Radius;
	/** 現在の値 */
	public int NowValue;

	/** パネルの間隔 */
	private float PanelRotX;
	private float PanelRotSpace;
	
	// Use this for initialization
	void Start () 
	{
		if( Panel.Length > 0 )
		{
			// With 4 panels the spacing is 90 degrees; with none it stays 0 and every goal angle
			// is 0.
			PanelRotSpace = 360f / Panel.Length;
		}
	}
	
	/** フィックスアップデート */
	void FixedUpdate()
	{
		//目的の角度
		float goalRot = PanelRotSpace * NowValue;
		//差分
		float subRot = Mathf.Abs( goalRot - PanelRotX );
		//限界を超えないように調整
		if( subRot > 1080f * Time.deltaTime )
		{
			// At a fixed step of 0.02 seconds this cap is 21.6 degrees per step.
			subRot = 1080f * Time.deltaTime;
		}

		//回転
		transform.Rotate( -subRot , 0f , 0f );
		
		//カウント
		PanelRotX -= subRot;
		if( PanelRotX > 360f )
		{
			PanelRotX -= 360f;
		}
		if( PanelRotX < 0f )
		{
			PanelRotX += 360f;
		}
	}

	void Update()
	{
	}
	
	/** レイトアップデート */
	void LateUpdate()
	{
		//回転
        for (int i=0, size=Panel.Length; i<size;i++ )
        {
            Panel[i].rotation = Quaternion.identity;
        }
	}

    /** 値をセットする */
    public void SetValue( int _val )
    {
        NowValue = _val;

        // Out-of-range values only wrap to one end, e.g. 7 with 4 panels becomes 0, not 3, and -5
        // becomes 3.
        if (NowValue >= Panel.Length)
        {
            NowValue = 0;
        }
        else if (NowValue < 0)
        {
            NowValue = Panel.Length - 1;
        }
    }

	/** 値を増加する */
	public void IncValue()
	{
		NowValue ++;

		if( NowValue >= Panel.Length )
		{
			NowValue = 0;
		}
	}

	/** 値を減らす */
	public void DecValue()
	{
		NowValue --;

		if( NowValue < 0 )
		{
			NowValue = Panel.Length - 1;
		}
	}
}
