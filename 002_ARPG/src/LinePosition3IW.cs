/*
 * Each frame after animation, draws a twelve-point line through three groups of four objects in
 * order from a1 to c4, and stretches the texture along it.
 */
using UnityEngine;

public class LinePosition3IW : MonoBehaviour
{
	public GameObject m_root_a1;
	public GameObject m_root_a2;
	public GameObject m_root_a3;
	public GameObject m_root_a4;
	public GameObject m_root_b1;
	public GameObject m_root_b2;
	public GameObject m_root_b3;
	public GameObject m_root_b4;
	public GameObject m_root_c1;
	public GameObject m_root_c2;
	public GameObject m_root_c3;
	public GameObject m_root_c4;

	LineRenderer m_line;

	void Start ()
	{
		m_line = GetComponent<LineRenderer>();
	}
	
	void LateUpdate ()
	{
		// Index 0 is a1 and index 11 is c4, so the line runs a1, a2 and on through c4.
		m_line.SetPosition( 11, m_root_c4.transform.localPosition );
		m_line.SetPosition( 10, m_root_c3.transform.localPosition );
		m_line.SetPosition( 9, m_root_c2.transform.localPosition );
		m_line.SetPosition( 8, m_root_c1.transform.localPosition );
		m_line.SetPosition( 7, m_root_b4.transform.localPosition );
		m_line.SetPosition( 6, m_root_b3.transform.localPosition );
		m_line.SetPosition( 5, m_root_b2.transform.localPosition );
		m_line.SetPosition( 4, m_root_b1.transform.localPosition );
		m_line.SetPosition( 3, m_root_a4.transform.localPosition );
		m_line.SetPosition( 2, m_root_a3.transform.localPosition );
		m_line.SetPosition( 1, m_root_a2.transform.localPosition );
		m_line.SetPosition( 0, m_root_a1.transform.localPosition );

		// The texture tiling follows the a2 to a3 spacing times three. For example, a spacing of 2
		// repeats the texture 6 times along the line.
		float scale = ( m_root_a2.transform.localPosition - m_root_a3.transform.localPosition ).magnitude * 3;
		
		renderer.material.mainTextureScale = new Vector2( scale, 1 );
	}
}
