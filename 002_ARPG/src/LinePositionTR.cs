/*
 * Each frame, draws a two-point line from m_root to m_point using their world positions.
 */
using UnityEngine;

public class LinePositionTR : MonoBehaviour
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
		m_line.SetPosition( 1, m_point.transform.position );
		m_line.SetPosition( 0, m_root.transform.position );
	}
}
