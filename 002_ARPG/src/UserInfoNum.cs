/*
 * Shows a number as one digit sprite per element of m_uiSprite. The digits are hidden when the
 * combined local height of trRoot and trObj leaves the range -180 to 136.
 */
using UnityEngine;

public class UserInfoNum : Base
{
	public UISprite[]	m_uiSprite;
	
	public Transform	trRoot;
	public Transform	trObj;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (trRoot != null) {
			float fDist = (float)trRoot.transform.localPosition.y + (float)trObj.transform.localPosition.y;
				
			// Outside that band the sprites are disabled; the check runs only when trRoot is set.
			if (fDist <= -180.0f || 136.0f <= fDist) {
				disableSprite ();
			}
			else {
				enableSprite ();
			}
		}
	}
	
	/// <summary>
	/// Writes digits from the most significant down: with three sprites n starts at 100, so 47
	/// becomes 0, 4, 7. Larger numbers lose their leading digits, so 1234 becomes 2, 3, 4.
	/// </summary>
	public void setInfoNum ( int num )
	{
		int n = 1;
		for (int i = 0; i < m_uiSprite.Length - 1; i ++) {
			n *= 10;
		}
		for (int i = 0; i < m_uiSprite.Length; i ++) {
			int n2 = num / n % 10;

			m_uiSprite[i].spriteName = "BgHeadingNum" + n2;
			
			n = n / 10;

			if( n == 0 ) 
				break;
		}
		
	}

	public void enableSprite ()
	{
		for (int i = 0; i < m_uiSprite.Length; i ++) {
			m_uiSprite[i].enabled = true;
		}
	}
	
	public void disableSprite (){
		for (int i = 0; i < m_uiSprite.Length; i ++) {
			m_uiSprite[i].enabled = false;
		}
	}
}
