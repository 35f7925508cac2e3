/*
 * A chat window tab whose write-only isEnable recolors its frame and label, and which passes m_id
 * to the owning window's ClickTab when clicked.
 */
using UnityEngine;

public class Action2DChatWindowTab : Base
{
  public Action2DChatWindow m_chatWindow = null;
  /// <summary>
  /// Stays -1 unless set in the inspector, and ClickTab casts it straight to a tab type.
  /// </summary>
  public int m_id = -1;
  public UISprite m_frame = null;
  public UILabel m_str = null;

  public int id
  {
    get {
      return m_id;
    }
  }

  private readonly Color32 ENABLE_COLOR = new Color32(25, 194, 34, 255);
  private readonly Color32 DISABLE_COLOR = new Color32(19, 97, 19, 255);
  private readonly Color32 ENABLE_STR_COLOR = new Color32(255, 255, 255, 255);
  private readonly Color32 DISABLE_STR_COLOR = new Color32(104, 112, 104, 255);
  public bool isEnable
  {
    set{
      if(value) {
        m_frame.color = ENABLE_COLOR;
        m_str.color = ENABLE_STR_COLOR; 
      }else {
        m_frame.color = DISABLE_COLOR;
        m_str.color = DISABLE_STR_COLOR; 
      }
    }
  }

  void OnClick()
  {
    m_chatWindow.ClickTab(m_id);
  }
}
