/*
 * Drives one selectable addon slot in a menu. Its setters show or hide the title and rarity
 * sprites, swap the frame sprite and toggle an effect object. A click passes the slot's id to the
 * owning MenuAddonFrameCard.
 */
using UnityEngine;


public class MenuAddonAddon : Base {

    public UISprite m_baseFrame;
    public UIButton m_baseBtn;

    public UISprite m_title;
    public UISprite m_rarity;

    public GameObject m_goEff;

    int                     m_id;

    MenuAddonFrameCard      m_frame;

    /* ================================================ */
    /* PUBLIC METHOD                                    */
    /* ================================================ */
    public MenuAddonFrameCard frame
    {
        set
        {
            m_frame = value;
        }
    }

    public int id
    {
        set
        {
            m_id = value;
        }
    }

    public CardData.Addon sprite
    {
        set
        {
			// A null addon hides both sprites, so spriteIsSet, which reads the title's active
			// state, tells whether an addon was last assigned.
			if (value == null)
			{
				m_title.gameObject.SetActive(false);
				m_rarity.gameObject.SetActive(false);
			}
			else
			{
				m_title.gameObject.SetActive(true);
				m_rarity.gameObject.SetActive(true);
				m_title.spriteName = value.spriteType;
				m_rarity.spriteName = value.spriteRarity;
			}
        }
    }
    
	public bool spriteIsSet
	{
		get { return m_title.gameObject.activeSelf; }
	}
	
    public string baseFrame
    {
        set
        {
            m_baseFrame.spriteName = value;
            // Sets the button's normalSprite as well, so the widget and the button use the same
            // frame.
            m_baseBtn.normalSprite = value;
        }
    }
    
    public bool eff
    {
        set
        {
            m_goEff.SetActive(value);
        }
    }
    
    /* ================================================ */
    /* IPUNITYMONO                                      */
    /* ================================================ */

    /* ================================================ */
    // Use this for initialization
    private void Start () {
        // The effect starts hidden; a true value set through eff before Start runs is undone here.
        m_goEff.SetActive(false);
    }

    /* ================================================ */
    public void OnClickTarget() 
    {
        // frame and id must be assigned before any click reaches this.
        m_frame.OnClickAddonTarget(m_id);
    }

}
