/*
 * A row button that, in Start, finds the MenuFactoryItemList three parents up and initialises it;
 * a click writes its id as the list's selection and shows BtnEff.
 */
using UnityEngine;

public class MenuFactoryItemTarget : MenuBase {

	private int m_id;
	private MenuFactoryItemList m_itemList;
	private GameObject m_eff;
	// Use this for initialization
	void Start () 
	{
		m_itemList = base.transform.parent.parent.parent.gameObject.GetSafeComponent<MenuFactoryItemList>();
		m_itemList.Init();
		
		m_eff = base.transform.Find("BtnEff").gameObject;
		m_eff.SetActive(false);
	}

    public int id
    {
        get { return m_id; }
        set { m_id = value; }

    }
	
	public void OnClick()
	{
		m_itemList.selectedItemId = m_id;
		m_eff.SetActive(true);
	}
}
