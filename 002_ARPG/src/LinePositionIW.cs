/*
 * Each frame, draws a two-point line from m_root to m_point and repeats the texture once per unit
 * of distance, so 4 times when they are 4 apart.
 */
using UnityEngine;

public class LinePositionIW : MonoBehaviour
{
	public GameObject m_point;
	public GameObject m_root;

	LineRenderer m_line;

	void Start ()
	{
		m_line = GetComponent<LineRenderer>();
	}
	
	void LateUpdate ()
	{
		m_line.SetPosition( 1, m_point.transform.localPosition );
		m_line.SetPosition( 0, m_root.transform.localPosition );

		float scale = ( m_point.transform.localPosition - m_root.transform.localPosition ).magnitude;
		
		renderer.material.mainTextureScale = new Vector2( scale, 1 );
	}
}
