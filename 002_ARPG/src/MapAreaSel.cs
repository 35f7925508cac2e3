/*
 * Controls the map selection screen: the world selector, the area map and the gamepad view that
 * covers them. SetData builds the area list and starts loading the world's map texture. When the
 * texture arrives, SetReady activates the screen, scrolls to the area of interest and eases the
 * shared panel alpha to 1. HideMap eases it back to 0, and Update deactivates the screen when it
 * gets there. Until OnInit runs, the properties return 0, null or false defaults.
 */
using Torvorio.Network.Data;
using UnityEngine;

public class MapAreaSel : MonoBhvEx
{
    public GameObject m_goAreaSel;
    public UIScrollView m_areaSelPanel;
    private MapAreaList m_areaList;
    private MapWorldList m_worldList = null;
    private GameObject m_goWorldListSun = null;
    private UITexture m_map;
    private TextureAssetCallBack m_cbMap;

    private UIPanel mAreaSelPanel;
    private CustomEase.EaseVal mAreaSelEv;
    private bool mIsAreaSelEvActive;

    private UIPanel mWorldSelPanel;

    #region Public Properties
    public string currentWorldName
    {
        get {
            if (m_worldList == null)
            {
                return null;
            }
            return m_worldList.currentWorldName;
        }
    }
    public int selectedAreaId
    {
        get {
            if (m_areaList == null)
            {
                return 0;
            }
            return m_areaList.selectedId;
        }
        set {
            if (m_areaList == null)
            {
                return;
            }
            m_areaList.selectedId = value;
        }
    }
    public int selectedWorldId
    {
        get {
            if (m_worldList == null)
            {
                return 0;
            }
            return m_worldList.selectedId;
        }
        set {
            if (m_worldList == null)
            {
                return;
            }
            m_worldList.selectedId = value;
        }
    }

    public bool isMapTexReady
    {
        get
        {
            if (m_cbMap == null)
            {
                return false;
            }
            return m_cbMap.IsReady;
        }
    }

    /// <summary>
    /// True on frames where the show or hide fade is still moving.
    /// </summary>
    public bool isAreaSelEvActive
    {
        get
        {
            return mIsAreaSelEvActive;
        }
    }
    #endregion

    #region MonoBhvEx
    /// <summary>
    /// Both lists are initialised here and the whole screen starts hidden; SetReady shows it again.
    /// </summary>
    protected override void OnInit()
    {
        Dorbetor.Log.i("MapSel Start.");
        m_worldList = ArpgExtensions.BrutalFind(this.transform, "WorldSel/MapWorldList").GetSafeComponent<MapWorldList>();
        m_worldList.Init();
        m_areaList = ArpgExtensions.BrutalFind(m_goAreaSel, "Map/AreaList").GetSafeComponent<MapAreaList>();
        m_areaList.Init();

        m_goAreaSel.SetActive(false);
        gameObject.SetActive(false);
    }

    protected override void LateInit()
    {
        mWorldSelPanel = ArpgExtensions.BrutalFind(this.transform, "WorldSel").GetComponent<UIPanel>();
        m_map = ArpgExtensions.BrutalFind(m_goAreaSel, "Map").GetSafeComponent<UITexture>();
        m_goWorldListSun = ArpgExtensions.BrutalFind(this.transform, "WorldSel/RotatingSun").gameObject;
        mAreaSelPanel = m_goAreaSel.GetComponent<UIPanel>();
        mAreaSelEv = new CustomEase.EaseVal(0.0f);
        mAreaSelPanel.alpha = mAreaSelEv.Get();
    }

    protected override void UnLateInit()
    {
        m_cbMap = null;
    }
    #endregion

    /// <summary>
    /// One ease drives the alpha of both the world panel and the area panel. Reaching 0 clears
    /// m_isDecide and deactivates the screen.
    /// </summary>
    void Update()
    {
        mIsAreaSelEvActive = mAreaSelEv.Step();
        if (mIsAreaSelEvActive)
        {
            var alpha = mAreaSelEv.Get();
            mWorldSelPanel.alpha = mAreaSelPanel.alpha = alpha;
            if (alpha == 0.0f)
            {
                this.m_isDecide = false;
                gameObject.SetActive(false);
            }
        }
    }

    public void SetEnd()
    {
        if (!gameObject.activeSelf)
        {
            return;
        }

        m_areaList.ResetData();
        SetEndAnim();
    }

    /// <summary>
    /// Turns off gamepad navigation until the next view is set up, then fades out; Update finishes
    /// the hide.
    /// </summary>
    public void HideMap()
    {
        KeyboardGamepad.DisableTillNextView();
        mAreaSelEv.To(0);
    }

    /// <summary>
    /// The gamepad view is created with the fixed side and head buttons on first use and restarted
    /// after that. It has to exist before the area list's SetData, because each AreaIcon adds its
    /// collider to this view.
    /// </summary>
    public void SetData(int _worldId)
    {
        SecureInit();

        var viewId = KeyboardGamepad.ViewIds.MAP_AREA_SEL_START;
        if (!KeyboardGamepad.ViewExist(viewId))
        {
            var mapBgRoot = GameObject.Find("MapBg").transform;
            var headTran = mapBgRoot.BrutalFind("Head");
            var sideTran = mapBgRoot.BrutalFind("Side");
            KeyboardGamepad.StartAView(viewId,
                new Collider[]
                {
                    sideTran.BrutalFind("BtnJoin").collider,
                    sideTran.BrutalFind("BtnSingle").collider,
                    sideTran.BrutalFind("BtnMulti").collider,
                    sideTran.BrutalFind("BtnSp").collider,
                    headTran.BrutalFind("HomeBtn").collider,
                    headTran.BrutalFind("HomeInfo/Boost/BtnBoost").collider,
                    headTran.BrutalFind("ReturnPanel/BtnReturn").collider,
                }
            );
        }
        else
        {
            KeyboardGamepad.RestartExistView(viewId);
        }

        m_areaList.SetData();

        // The map texture loads asynchronously, and SetReady runs when it is ready, so the screen
        // stays hidden until then.
        m_cbMap = new TextureAssetCallBack(ref m_map,
                                           Singleton<UserStatus>.GetInstance().playerWorlds[_worldId].fileMap,
                                           string.Empty,
                                           SetReady);

        var worldNum = Singleton<UserStatus>.GetInstance().playerWorlds.Count;
        // With one world or none, the world list and sun are hidden, but the selected world is
        // still set so that other code can read it.
        if (worldNum <= 1)
        {
            m_worldList.gameObject.SetActive(false);
            m_goWorldListSun.SetActive(false);
            m_worldList.selectedId = _worldId;
        }
        else
        {
            m_worldList.gameObject.SetActive(true);
            m_goWorldListSun.SetActive(true);
            m_worldList.selectedId = _worldId;
            m_worldList.SetData();
        }
    }

    void SetReady(GameObject go)
    {
        gameObject.SetActive(true);
        m_goAreaSel.SetActive(true);
        // Set Pos always.
        SetBeginPos(m_worldList.selectedId);

        mAreaSelEv.To(1);
    }

    void SetBeginAnim()
    {

    }
    void SetEndAnim()
    {
        HideMap();
    }

    /// <summary>
    /// Reports hidden before LateInit creates the panel reference, and after that whenever the fade
    /// is at 0.
    /// </summary>
    public bool isHidden { get { return
mAreaSelPanel == null
    ? true
    : mAreaSelPanel.alpha == 0.0f; } }

    #region SetBeginPos
    /// <summary>
    /// Scrolls to the newest unlocked area if there is one, otherwise to the first area marked
    /// next, otherwise to the last area. The list must be non-empty, and newestAreaIdx refers to
    /// the same Values order that MapAreaList used.
    /// </summary>
    public void SetBeginPos(int _worldId)
    {
        var worldAreas = new System.Collections.Generic.List<Quest.Area>(Singleton<UserStatus>.GetInstance().playerAreas[_worldId].Values);
        var worldIdWorldAreas = worldAreas.Count;
        var newAreaIdx = m_areaList.newestAreaIdx;
        if (newAreaIdx != -1)
        {
            var area = worldAreas[newAreaIdx];
            // The panel is moved by the negated area position, so that the area takes the place of
            // the content origin.
            var mapPos = new Vector3(-area.posX, -area.posY);
            MoveMapTo(mapPos);
            return;
        }

        for (var idx = 0; idx < worldIdWorldAreas; ++idx)
        {
            var indArea = worldAreas[idx];
            if (indArea.isNext)
            {
                var mapPos = new Vector3(-indArea.posX, -indArea.posY);
                MoveMapTo(mapPos);
                return;
            }
        }

        {
            var area = worldAreas[worldIdWorldAreas-1];
            var mapPos = new Vector3(-area.posX, -area.posY);
            MoveMapTo(mapPos);
            return;
        }
    }

    private void MoveMapTo(Vector3 pos)
    {
        m_areaSelPanel.ResetPositionHack(1.0f);
        m_areaSelPanel.MoveRelative(pos);
    }

    /// <summary>
    /// Each of these presets selects a world and then area 1 of that world through
    /// ReConstructAreaId.
    /// </summary>
    public void SetWorldSingle()
    {
        m_worldList.selectedId = Singleton<UserStatus>.GetInstance().playerState.singleStartingWid;
        m_areaList.selectedId = MapController.ReConstructAreaId(m_worldList.selectedId, 1);
    }
    public void SetWorldMulti()
    {
        m_worldList.selectedId = 99;
        m_areaList.selectedId = MapController.ReConstructAreaId(m_worldList.selectedId, 1);
    }
    public void SetWorldSp()
    {
        m_worldList.selectedId = 98;
        m_areaList.selectedId = MapController.ReConstructAreaId(m_worldList.selectedId, 1);
    }
    public void SetWorldJoin()
    {
        m_worldList.selectedId = 1000;
        m_areaList.selectedId = MapController.ReConstructAreaId(m_worldList.selectedId, 1);
    }
    #endregion
}
