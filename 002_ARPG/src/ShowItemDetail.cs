using UnityEngine;

public class ShowItemDetail : Base
{
	public int	m_stdId	= StdId.CP;

	// Use this for initialization
	void	Start()
	{
		// Copied once at start, so changing m_stdId afterwards does not reach the listener.
		EventListener.Get(gameObject).mStdId	= m_stdId;
	}
}
