/*
 * Home-screen panel showing the main equipped actor's stats and total score; Open refreshes the
 * text and plays the in animation, and SetEnd plays the out animation only while the panel is
 * showing.
 */
using UnityEngine;

// ホーム主人公情報.
public class MenuHomeActorInfo : Base
{
	public UILabel m_paramLabel;
	public UILabel m_totalValue;
	
	private bool m_isShow;
	
	public void Open() {
		// この画面の更新.
		SetInfo();
		base.animation.Play ("HomePlayerStatusIn");
		m_isShow = true;
	}
	
	public void SetEnd() {
		if(! m_isShow){
			return;
		}
		base.animation.Play ("HomePlayerStatusOut");
		m_isShow = false;
	}
	
	// ==========================================================================
	
	private void Update () {
	}
	
	// ==========================================================================
	
	private void SetInfo()
	{
		// Requires the actor list to be loaded; the current actor detail is recalculated before
		// the main actor's parameters are read.
		Base.ASSERT(Singleton<UserStatus>.GetInstance().playerActorList != null, "Not ready actor detail list.");
		UserStatus us = Singleton<UserStatus>.GetInstance();
		us.CalcCurrentActorDetail();
		CardData.ActorParam ap = us.GetMainEquipActorParam();

        string strHp = ap.totalHp.ToString();
        // Values under four digits get leading zeros inside a [00000000]…[-] tag so the text keeps
        // four places: 85 becomes [00000000]00[-]85, while values of 1234 or more are left as they
        // are.
        if (strHp.Length < 4)
        {
            strHp = "[00000000]" + string.Empty.PadLeft(4 - strHp.Length, '0') + "[-]" + strHp;
        }
        string strAtk = ap.totalAtk.ToString();
        if (strAtk.Length < 4)
        {
            strAtk = "[00000000]" + string.Empty.PadLeft(4 - strAtk.Length, '0') + "[-]" + strAtk;
        }
        string strMAtk = ap.totalMAtk.ToString();
        if (strMAtk.Length < 4)
        {
            strMAtk = "[00000000]" + string.Empty.PadLeft(4 - strMAtk.Length, '0') + "[-]" + strMAtk;
        }
        string strDef = ap.totalDef.ToString();
        if (strDef.Length < 4)
        {
            strDef = "[00000000]" + string.Empty.PadLeft(4 - strDef.Length, '0') + "[-]" + strDef;
        }
        string strMDef = ap.totalMDef.ToString();
        if (strMDef.Length < 4)
        {
            strMDef = "[00000000]" + string.Empty.PadLeft(4 - strMDef.Length, '0') + "[-]" + strMDef;
        }

		// Each placeholder in the MenuHomeActorInfo message, such as [hp], is paired with its
		// formatted value.
		m_paramLabel.text =
			TextResSwapper.GetMsg("MenuHomeActorInfo", true,
			                      new string[] { "[hp]", strHp,
                                                 "[atk]", strAtk,
                                                 "[spatk]", strMAtk,
                                                 "[def]", strDef,
                                                 "[spdef]", strMDef });
		// The score is shown without padding.
		m_totalValue.text = ap.actorScore.ToString();
    }
}
