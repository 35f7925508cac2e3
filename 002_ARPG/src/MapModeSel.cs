/*
 * Records which map mode the player picks. Enabling the object resets Mode to NO, and each SetSel
 * method stores AREA, DUNGEON or INFO, then deactivates the object so callers can read Mode.
 */
using UnityEngine;

public class MapModeSel : Base
{
	MapController.MODE	m_mode;
    public MapController.MODE Mode {
        get {
            return m_mode;
        }
    }

    //---

    private void OnEnable()
    {
        m_mode	= MapController.MODE.NO;
    }

    private void Start()
    {
    }

    //---

    public void SetSelAreaSel()
    {
        m_mode = MapController.MODE.AREA;
		gameObject.SetActive(false);
    }

    public void SetSelDungeonSel()
    {
        m_mode = MapController.MODE.DUNGEON;
		gameObject.SetActive(false);
    }

    public void SetSelDungeonInfo()
    {
        m_mode = MapController.MODE.INFO;
		gameObject.SetActive(false);
    }
}
