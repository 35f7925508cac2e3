/*
 * Runs the mission menu as a per-frame step machine: SetBegin activates it at CONNECT, Update runs
 * a one-time entry action whenever the step changes and then polls the current step, and SetEnd
 * closes it at END. DistributeMission recomputes each mission's stat from the server list plus two
 * dictionaries kept in LocalSaveData, and the result is handed to the list view. A click in the
 * list sets the list's selectedId, which the LIST step polls to open the info panel.
 * AcceptTheMission records acceptance in the same dictionaries, and steps that depend on server
 * requests wait on RequestManager before moving on.
 */
using System.Collections.Generic;
using UnityEngine;

public class MenuMission : MonoBhvEx
{
    public MenuMissionList m_list;
    public MenuMissionInfo m_info;
    /// <summary>
    /// Index into mMissions of the row last picked in the list; the INFO and SET_ACCEPT steps read
    /// the mission back through it.
    /// </summary>
    int mLastSelIdx = 0;
    public MenuFactoryChara m_chara;
    public MenuCommonTutorial m_tutorial;
    public MenuHomeMain m_home;

    /// <summary>
    /// Reference to the server's mission list, refreshed by DistributeMission and PresentNotifyCb;
    /// entries have their stat rewritten in place.
    /// </summary>
    List<PlayerData.Mission> mMissions;


    public GameObject m_goTouchGuard;

    /// <summary>
    /// Steps of the menu flow, each entered and polled by Update.
    /// </summary>
    enum STEP
    {
        NO = 0,
        CONNECT,
        TUTORIAL,
        BRANCH,
        LIST,
        INFO,
        INFORM_COMPLETE,
        SET_ACCEPT_TO_LIST,
        SET_ACCEPT_TO_INFO,
        END,

        MAX,
    }
    STEP m_step = STEP.NO;
    /// <summary>
    /// Starts at MAX, a value m_step never takes, so the first Update always runs the entry action
    /// for the current step.
    /// </summary>
    STEP m_stepHis = STEP.MAX;

    protected override void OnInit()
    {
        // Starts hidden; SetBegin activates the object.
        this.gameObject.SetActive(false);
    }
    protected override void LateInit()
    {
        // Child views are initialised here, before any SetBegin call uses them.
        m_list.Init();
        m_info.Init();
        m_chara.Init();
        m_step = STEP.NO;
    }
    protected override void UnLateInit()
    {
    }

    /// <summary>
    /// Passed to every SetList call: false for the first list build after SetBegin, and true from
    /// then on once the TUTORIAL step has built the list.
    /// </summary>
    bool mNeed2ResetList = false;

    public void SetBegin()
    {
        mNeed2ResetList = false;

        SecureInit();

        this.gameObject.SetActive(true);

        // Update picks this up on the next frame and runs the CONNECT entry action.
        m_step = STEP.CONNECT;
    }
    /// <summary>
    /// Returns false when the menu cannot close yet, and the caller retries. That happens while the
    /// navigator is not ready, or when the info panel is open, in which case only the panel is
    /// closed this time. Otherwise it closes the list, ends the navigator and saves local data,
    /// which persists the mission dictionaries updated by DistributeMission and AcceptTheMission.
    /// </summary>
    public bool SetEnd()
    {
        if (!m_chara.isReady())
        {
            return false;
        }

        if (m_info.gameObject.activeSelf)
        {
            PlayerData.Mission mis = m_info.currMission;
            m_info.SetClose();
            return false;
        }

        m_list.SetClose();

        m_chara.SetEnd();

        Singleton<LocalSaveData>.GetInstance().Save();

        m_step = STEP.END;

        return true;
    }
    /// <summary>
    /// True only after SetEnd has succeeded.
    /// </summary>
    public bool isEnd { get { return (m_step == STEP.END); } }

    /// <summary>
    /// Write-only; forwards the controller to the info panel.
    /// </summary>
    public MenuController menuController { set { m_info.menuController = value; } }

    void Update()
    {
        // Entry actions run only on the frame a step is first seen, because m_stepHis catches up
        // right away.
        if (m_step != m_stepHis)
        {
            m_stepHis = m_step;

            switch (m_step)
            {
                case STEP.NO:
                    break;
                case STEP.CONNECT:
                    // Clears the home-screen mission flag; DistributeMission sets it again if any
                    // mission comes out CLEAR.
                    if (Singleton<UserStatus>.GetInstance().playerHomeBatch != null)
                    {
                        Singleton<UserStatus>.GetInstance().playerHomeBatch.isMission = false;
                    }
                    Singleton<LocalSaveData>.GetInstance().SetSeqTutFlag(GameData.SEQ_TUTORIAL_FLAG.SHOW_MISSION);
                    break;
                case STEP.TUTORIAL:
                    // Opened each time the flow enters TUTORIAL, including the return from INFO
                    // for an active mission.
                    m_tutorial.Open(GameData.SEQ_TUTORIAL_TYPE.MISSION, -1);
                    break;
                case STEP.BRANCH:
                    break;
                case STEP.LIST:
                    m_chara.SetBegin(GameData.NAVI_CHARA_TYPE.MISSION_LIST);
                    break;
                case STEP.INFO:
                    break;
                case STEP.SET_ACCEPT_TO_LIST:
                case STEP.SET_ACCEPT_TO_INFO:
                    // Blocks touch input while acceptance requests drain; both target steps hide
                    // it again once they proceed.
                    m_goTouchGuard.SetActive(true);
                    break;
                case STEP.END:
                    break;
            }
        }

        // Per-frame polling of the current step.
        switch (m_step)
        {
            case STEP.NO:
                m_step = STEP.CONNECT;
                break;
            case STEP.CONNECT:
                // Waits until no request is in flight before moving on to the tutorial.
                if (!MonoSingleton<RequestManager>.GetInstance().GetIsRequesting())
                {
                    m_step = STEP.TUTORIAL;
                }
                break;
            case STEP.TUTORIAL:
                // Proceeds once the tutorial is closed, building the list from freshly computed
                // mission states.
                if (!m_tutorial.isOpen)
                {
                    DistributeMission();
                    m_list.SetList(mMissions, m_tutorial.focusCardList, mNeed2ResetList);

                    if (!mNeed2ResetList)
                    {
                        mNeed2ResetList = true;
                    }

                    m_step = STEP.LIST;
                    m_tutorial.SetEnd();
                }
                break;
            case STEP.BRANCH:
                DistributeMission();
                m_list.SetList(mMissions, m_tutorial.focusCardList, mNeed2ResetList);
                m_step = STEP.LIST;
                break;
            case STEP.LIST:
                // selectedId is written by MenuMissionCursor.OnClick; a negative value means
                // nothing is picked.
                if (0 <= m_list.selectedId)
                {
                    KeyboardGamepad.DisableTillNextView();

                    mLastSelIdx = m_list.selectedId;

                    PlayerData.Mission ms = mMissions[mLastSelIdx];

                    // Raises the server tutorial step if this mission unlocks content, before the
                    // info panel opens.
                    this.SetOpenContentStep(ms.open);

                    m_step = STEP.SET_ACCEPT_TO_INFO;

                    // A new mission is accepted on selection, so its stat is already ACT or CLEAR
                    // when SET_ACCEPT_TO_INFO reads it.
                    if (ms.stat == GameData.MISSION_STAT.NEW || ms.stat == GameData.MISSION_STAT.NEW_ANIM)
                    {
                        m_tutorial.Open(GameData.SEQ_TUTORIAL_TYPE.MISSION_SEL, -1);

                        AcceptTheMission(ms);
                    }
                }
                break;
            case STEP.INFO:
                // Branches on the selected mission's stat once the info panel reports it has
                // ended.
                if (m_info.isEnd)
                {
                    PlayerData.Mission ms = mMissions[mLastSelIdx];

                    if (ms.stat == GameData.MISSION_STAT.NEW || ms.stat == GameData.MISSION_STAT.NEW_ANIM)
                    {
                        this.SetOpenContentStep(ms.open);

                        m_step = STEP.SET_ACCEPT_TO_LIST;
                    }
                    else if (ms.stat == GameData.MISSION_STAT.CLEAR)
                    {
                        // A cleared mission confirmed with OK is reported to the server;
                        // dismissing it only rebuilds the list.
                        if (m_info.isOkBtnClicked)
                        {
                            MonoSingleton<RequestManager>.GetInstance().InformMissionComplete(ms.uniq, true);
                            m_step = STEP.INFORM_COMPLETE;
                            Singleton<LocalSaveData>.GetInstance().SetSeqTutFlag(GameData.SEQ_TUTORIAL_FLAG.PLAY_MISSION);
                        }
                        else
                        {
                            this.DistributeMission();
                            m_list.SetList(mMissions, m_tutorial.focusCardList, mNeed2ResetList);
                            m_step = STEP.LIST;

                            m_goTouchGuard.SetActive(false);
                        }
                    }
                    else
                    {
                        // Active missions go back through TUTORIAL, which rebuilds the list once
                        // the tutorial is closed.
                        m_step = STEP.TUTORIAL;
                    }
                }
                break;
            case STEP.INFORM_COMPLETE:
                // After the completion report finishes, PresentNotifyCb moves the flow back to
                // LIST.
                if (!MonoSingleton<RequestManager>.GetInstance().GetIsRequesting())
                {
                    Singleton<UserStatus>.GetInstance().PresentNotify(this.PresentNotifyCb);
                }
                break;
            case STEP.SET_ACCEPT_TO_LIST:
                // Waits for queued order requests, such as the tutorial-step writes, before
                // acting.
                if (!MonoSingleton<RequestManager>.GetInstance().GetIsOrderRequesting())
                {
                    PlayerData.Mission ms = mMissions[mLastSelIdx];

                    if (m_info.isOkBtnClicked)
                    {
                        GameData.MISSION_STAT status = ms.stat;
                        // An active mission returns to the list; any other status reopens the info
                        // panel with that status.
                        if (status == GameData.MISSION_STAT.ACT)
                        {
                            this.DistributeMission();
                            m_list.SetList(mMissions, m_tutorial.focusCardList, mNeed2ResetList);
                            m_step = STEP.LIST;

                        }
                        else
                        {
                            m_step = STEP.INFO;
                            // Reset so the LIST step does not treat the old pick as a new click.
                            m_list.selectedId = -1;

                            m_goTouchGuard.SetActive(false);

                            m_info.SetInfo(ms, false, status);

                            SetFairyVoiceList(ms);
                        }

                        m_tutorial.Open(GameData.SEQ_TUTORIAL_TYPE.MISSION_DECIDE, -1);
                    }
                    else
                    {
                        this.DistributeMission();
                        m_list.SetList(mMissions, m_tutorial.focusCardList, mNeed2ResetList);
                        m_step = STEP.LIST;
                    }
                    m_goTouchGuard.SetActive(false);
                }
                break;
            case STEP.SET_ACCEPT_TO_INFO:
                // Same wait as SET_ACCEPT_TO_LIST, after which the list is closed and the info
                // panel shows the picked mission.
                if (!MonoSingleton<RequestManager>.GetInstance().GetIsOrderRequesting())
                {
                    PlayerData.Mission ms = mMissions[mLastSelIdx];

                    GameData.MISSION_STAT status = ms.stat;

                    m_step = STEP.INFO;
                    m_list.selectedId = -1;
                    m_list.SetClose();

                    m_goTouchGuard.SetActive(false);
                    m_info.SetInfo(ms, false, status);

                    SetFairyVoiceList(ms);
                }
                break;
            case STEP.END:
                break;
        }
    }

    /// <summary>
    /// Callback handed to UserStatus.PresentNotify; reloads the missions, rebuilds the list and
    /// returns the flow to LIST.
    /// </summary>
    void PresentNotifyCb()
    {
        mMissions = Singleton<UserStatus>.GetInstance().playerMissions.mission;
        DistributeMission();
        m_list.SetList(mMissions, m_tutorial.focusCardList, mNeed2ResetList);
        m_step = STEP.LIST;

        MonoSingleton<RequestManager>.GetInstance().RequestOrderWriteTutorialStep(null, 16);
    }

    /// <summary>
    /// Recomputes each mission's stat from acceptance records in LocalSaveData. Non-daily and key
    /// missions are keyed by id with a bool: absent becomes NEW_ANIM and is recorded as false,
    /// false gives NEW, and true gives CLEAR when achieveNum equals achieveMax, ACT otherwise.
    /// Daily non-key missions are keyed by uniq, and the stored int holds the id as its magnitude
    /// and acceptance as its sign. A slot holding -12 for mission 12 is NEW and 12 is ACT or CLEAR;
    /// if mission 15 now fills that slot, 12 ≠ 15, so it becomes NEW_ANIM and -15 is stored.
    /// </summary>
    void DistributeMission()
    {
        mMissions = Singleton<UserStatus>.GetInstance().playerMissions.mission;

        bool isHaveClearMission = false;

        LocalSaveData local = Singleton<LocalSaveData>.GetInstance();
        Dictionary<int, bool> missionNormal = local.m_missionNormDict;
        Dictionary<long, int> missionSlot = local.m_missionSlotDict;
        for (int i = 0, max = mMissions.Count; i < max; i++)
        {
            PlayerData.Mission ms = mMissions[i];


            // Same normal/slot split as AcceptTheMission and the cursor's frame choice.
            bool isNormalMission = (!ms.isDaily || ms.isKeyMission) ? true : false;

            if (isNormalMission)
            {
                if (!missionNormal.ContainsKey(ms.id))
                {
                    ms.stat = GameData.MISSION_STAT.NEW_ANIM;
                    missionNormal.Add(ms.id, false);
                }
                else if (!missionNormal[ms.id])
                {
                    ms.stat = GameData.MISSION_STAT.NEW;
                }
                else if (ms.achieveNum == ms.achieveMax)
                {
                    isHaveClearMission = true;
                    ms.stat = GameData.MISSION_STAT.CLEAR;
                }
                else
                {
                    ms.stat = GameData.MISSION_STAT.ACT;
                }
            }
            else
            {
                if (!missionSlot.ContainsKey(ms.uniq))
                {
                    ms.stat = GameData.MISSION_STAT.NEW_ANIM;
                    missionSlot.Add(ms.uniq, -ms.id);
                }
                else if (Mathf.Abs(missionSlot[ms.uniq]) != ms.id)
                {
                    ms.stat = GameData.MISSION_STAT.NEW_ANIM;
                    missionSlot[ms.uniq] = -ms.id;
                }
                else if (missionSlot[ms.uniq] < 0)
                {
                    ms.stat = GameData.MISSION_STAT.NEW;
                }
                else if (ms.achieveNum == ms.achieveMax)
                {
                    isHaveClearMission = true;
                    ms.stat = GameData.MISSION_STAT.CLEAR;
                }
                else
                {
                    ms.stat = GameData.MISSION_STAT.ACT;
                }
            }
        }

        // The home flag ends up true only if at least one mission came out CLEAR.
        if (Singleton<UserStatus>.GetInstance().playerHomeBatch != null)
        {
            Singleton<UserStatus>.GetInstance().playerHomeBatch.isMission = isHaveClearMission;
        }
    }
    /// <summary>
    /// Marks the mission accepted in the records DistributeMission reads: true for normal missions
    /// and a positive id for slot missions, so its next pass yields ACT or CLEAR instead of NEW.
    /// </summary>
    void AcceptTheMission(PlayerData.Mission mission)
    {
        LocalSaveData local = Singleton<LocalSaveData>.GetInstance();
        Dictionary<int, bool> missionNormal = local.m_missionNormDict;
        Dictionary<long, int> missionSlot = local.m_missionSlotDict;

        if (!mission.isDaily || mission.isKeyMission)
        {
            if (!missionNormal.ContainsKey(mission.id))
            {
                missionNormal.Add(mission.id, true);
            }
            else
            {
                missionNormal[mission.id] = true;
            }
        }
        else
        {
            if (!Singleton<LocalSaveData>.GetInstance().m_missionSlotDict.ContainsKey(mission.uniq))
            {
                missionSlot.Add(mission.uniq, mission.id);
            }
            else
            {
                missionSlot[mission.uniq] = mission.id;
            }
        }
        // Sets the stat now so the current flow sees the accepted state without another
        // DistributeMission pass.
        mission.stat = ((mission.achieveNum == mission.achieveMax)) ? GameData.MISSION_STAT.CLEAR : GameData.MISSION_STAT.ACT;

        MonoSingleton<RequestManager>.GetInstance().RequestOrderWriteTutorialStep(null, 13);

        Dorbetor.Log.i("AcceptMission :" + mission.title);
    }

    void SetFairyVoiceList(PlayerData.Mission _mission)
    {
        List<string> list = new List<string>();
        string mes = Utility.ConvMesString(_mission.message, false);
        list.Add(mes);
    }

    List<PlayerData.Mission> GetDummyMissions()
    {
        List<PlayerData.Mission> missions = new List<PlayerData.Mission>();

        return missions;
    }
    /// <summary>
    /// Requests the tutorial step tied to the content only when it is above the player's current
    /// step, so the stored step is never lowered. Returns whether a request was sent, and false for
    /// INVALID.
    /// </summary>
    bool SetOpenContentStep(GameData.SEQ_TUTORIAL_CONTENT _open)
    {
        if (_open == GameData.SEQ_TUTORIAL_CONTENT.INVALID)
        {
            return false;
        }

        int nowValue = Singleton<UserStatus>.GetInstance().playerBasic.tutorialStep;
        int setValue = GameData.GetOpenContentStep(_open);

        if (nowValue < setValue)
        {
            MonoSingleton<RequestManager>.GetInstance().RequestOrderWriteTutorialStep(null, setValue);
            return true;
        }
        return false;
    }
}
