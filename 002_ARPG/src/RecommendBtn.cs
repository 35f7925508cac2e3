using UnityEngine;

public class RecommendBtn : Base
{
	public GameObject m_ParentObj;

	public int		m_buttonID;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// m_buttonID is passed through unchanged, so each button's ID must be one that the parent
	/// window accepts.
	/// </summary>
	private void OnClick()
	{
		EquipRecommendWindow recWindow;
		
		
		recWindow = m_ParentObj.GetSafeComponent<EquipRecommendWindow>();
		
		recWindow.SetRecommend( m_buttonID );
	}
}
