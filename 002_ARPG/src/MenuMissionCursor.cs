/*
 * Draws one row of the mission list from a PlayerData.Mission and reports clicks back to the list.
 * SetData positions the row by index and fills the title, progress text and gauge, the new or
 * clear badge, and the reward icon and count. It also picks the frame and colour set: the normal
 * or key frame for non-daily and key missions, and the timed frame with a countdown for the rest.
 * Update keeps the countdown text current while the timer is shown, and OnClick writes the row
 * index into the list's selectedId, which MenuMission polls.
 */
using System.Collections.Generic;
using UnityEngine;

public class MenuMissionCursor : MenuBase
{
    public GameObject m_goFrameNorm;
    public GameObject m_goFrameLimit;

    public UILabel m_title;
    public UILabel m_achieve;
    public Transform m_trAchieveGage;
    public UILabel m_reward;
    public UISprite m_rewardFrame;
    /// <summary>
    /// Reward frame width set for normal and key missions; the timed layout leaves the width as it
    /// is.
    /// </summary>
    readonly int REWARD_WIDE_WIDTH = 447;

    public GameObject m_goTime;
    public UILabel m_time;

    public UITexture m_icon;

    public GameObject m_goNew;

    public GameObject m_goTutorialCursor; //チュートリアルカーソル表示に使用

    public GameObject m_keyIconGo;

    public UITexture m_rewardIcon;

    MenuMissionList m_list;

    /// <summary>
    /// Row index given by SetData; -1 until then, which MenuMission's LIST step treats as no
    /// selection.
    /// </summary>
    int m_id = -1;

    readonly float CURSOR_POS_OFS = 0f;
    /// <summary>
    /// Rows stack downward 150 units apart: row 2 sits at y = 0 + (-150 × 2) = -300.
    /// </summary>
    readonly float CURSOR_POS_SPAN = -150f;

    /// <summary>
    /// Pending texture loads; each is flagged stop before a new one replaces it when the row is
    /// filled again.
    /// </summary>
    TextureAssetCallBack m_iconCb;
    TextureAssetCallBack m_rewardIconCb;

    /// <summary>
    /// Resting position, and the end point of the slide-in animation.
    /// </summary>
    Vector3 m_openPos;
    /// <summary>
    /// Deadline passed to the countdown formatter at setup and then on every frame.
    /// </summary>
    long m_remainTime;


    TweenPosition m_openAnim;

    /// <summary>
    /// Widgets recoloured per mission type, grouped for assignment in the inspector.
    /// </summary>
    [System.Serializable]
    public class ColorSet
    {
        public UIWidget m_rootWgt;
        public UIButton m_rootBtn;
        public UIWidget m_achieveBarFrmWgt;
    }
    public ColorSet m_colorSet;

    /// <summary>
    /// Refreshes the countdown on every frame while the timer object is active.
    /// </summary>
    void Update()
    {
        if (m_goTime.activeSelf)
        {
            float day;
            float h;
            float min;
            float sec;
            string timeStr = Utility.GetRemainTimeMission(m_remainTime, out day, out h, out min, out sec, false);
            this.m_time.text = timeStr;
        }
    }

    /// <summary>
    /// _id is the row index, _nbNew is used only to stagger slide-in delays, and _isTutCursor shows
    /// the tutorial pointer.
    /// </summary>
    public void SetData( int _id, int _nbNew, PlayerData.Mission _mission, MenuMissionList _list,  bool _isTutCursor)
    {
        {
            Vector3 pos = this.transform.localPosition;
            pos.x = 0.0f; ;
            pos.y = CURSOR_POS_OFS + (CURSOR_POS_SPAN * _id);
            pos.z = 0.0f;

            Vector3 angle = Vector3.zero;

            this.transform.localPosition = pos;
            this.transform.localRotation = Quaternion.Euler(angle);
            this.transform.localScale = Vector3.one;

            m_openPos = this.transform.localPosition;
        }

        m_list = _list;

        this.m_id = _id;

        m_title.text = _mission.title;
        string str = Singleton<TextResourceManager>.GetInstance().GetText("MenuMissionAchieve", true);

        str = str.Replace("[num]", _mission.achieveNum.ToString());
        str = str.Replace("[max]", _mission.achieveMax.ToString());
        m_achieve.text = str;

        // The gauge fills horizontally by progress: 3 of 4 gives an x scale of 0.75.
        float ratio = (float)_mission.achieveNum / (float)_mission.achieveMax;
        m_trAchieveGage.localScale = new Vector3(ratio, 1.0f, 1.0f);

        bool isSetReward = false;

        // NEW and NEW_ANIM show the New badge and hide the gauge; CLEAR swaps the same object to
        // the clear sprite and turns on its animation.
        if (_mission.stat == GameData.MISSION_STAT.NEW || _mission.stat == GameData.MISSION_STAT.NEW_ANIM)
        {
            m_goNew.SetActive(true);

            UISprite sp = m_goNew.GetComponent<UISprite>();
            sp.spriteName = "MenuStrNew";
            sp.width = 100;
            sp.height = 48;

            m_trAchieveGage.parent.gameObject.SetActive(false);

            isSetReward = true;
        }
        else if (_mission.stat == GameData.MISSION_STAT.CLEAR)
        {
            UISprite sp = m_goNew.GetComponent<UISprite>();
            sp.spriteName = "MenuStrClearL";
            sp.width = 110;
            sp.height = 54;

            m_goNew.SetActive(true);
            m_goNew.BrutalFind("ClearAnim").SetActive(true);

            m_trAchieveGage.parent.gameObject.SetActive(true);
            isSetReward = true;
        }
        else
        {
            m_goNew.SetActive(false);

            m_trAchieveGage.parent.gameObject.SetActive(true);
            isSetReward = true;
        }

        if (m_rewardIconCb != null)
        {
            m_rewardIconCb.stop = true;

        }
        if (isSetReward)
        {
            m_rewardIcon.gameObject.SetActive(true);
            EventListener.Get(m_rewardIcon.gameObject).mStdId = _mission.rewardStdId;
            m_rewardIconCb = new TextureAssetCallBack(ref m_rewardIcon, string.Empty, _mission.iconFile, null);

            int itemNum = 0;
            List<GameData.RewardView> rewards = _mission.reward_list;
            if (rewards != null)
            {
                for (int i = 0, max = rewards.Count; i < max; i++)
                {
                    // The count shown comes from the first reward_list entry whose id matches
                    // rewardStdId, and the count badge appears only when it is above 1.
                    if (rewards[i].id == _mission.rewardStdId)
                    {
                        itemNum = rewards[i].num;
                        break;
                    }
                }
            }
            if (1 < itemNum)
            {
                Transform tr = m_rewardIcon.transform;
                tr.BrutalFind("MatNum").gameObject.SetActive(true);
                tr.BrutalFind("MatNum/Text").GetComponent<UILabel>().text = itemNum.ToString();
            }
        }
        else
        {
            m_rewardIcon.gameObject.SetActive(false);
            EventListener.Get(m_rewardIcon.gameObject).mStdId = 0;
        }

        m_reward.text = _mission.reward_txt;

        // Normal and key missions get the wide frame with no timer; daily non-key missions get the
        // timed frame.
        if (!_mission.isDaily || _mission.isKeyMission)
        {
            m_rewardFrame.width = REWARD_WIDE_WIDTH;
            m_goTime.SetActive(false);

            m_goFrameNorm.SetActive(true);
            m_goFrameLimit.SetActive(false);

            if (_mission.isKeyMission)
            {
                //重要任務カラー
                m_colorSet.m_rootWgt.color = new Color32((int)(0xeb), (int)0xb9, (int)0x1e, (int)255);
                m_goFrameNorm.GetComponent<UIWidget>().color = new Color32(0xa0, 0x78, 0x0a, 0xff);

                m_colorSet.m_achieveBarFrmWgt.color = new Color32((int)(110), (int)(80), (int)(5), (int)255);

                m_keyIconGo.SetActive(true);
            }
            else
            {
                //通常進行カラー
                m_colorSet.m_rootWgt.color = new Color32((int)(0x59), (int)0xD8, (int)0xE2, (int)255);
                m_goFrameNorm.GetComponent<UIWidget>().color = new Color32(0x00, 0xAF, 0xC8, 0xff);

                m_colorSet.m_achieveBarFrmWgt.color = new Color32((int)(0), (int)(80), (int)(116), (int)255);

                m_keyIconGo.SetActive(false);
            }


            // The button tint follows the root colour, with pressed and disabled set to 80% of it.
            UIButton btn = m_colorSet.m_rootBtn;
            Color col = m_colorSet.m_rootWgt.color;

            btn.defaultColor = col;
            btn.hover = col;
            btn.pressed = m_colorSet.m_rootWgt.color * 0.8f;
            btn.pressed.a = 255.0f;
            btn.disabledColor = btn.pressed;
        }
        else
        {
            m_goTime.SetActive(true);

            m_goFrameNorm.SetActive(false);
            m_goFrameLimit.SetActive(true);

            m_remainTime = _mission.time;

            // Daily deadlines keep only the part below a whole day, added to playerBasic.now().
            // With 90000 s left, 90000 - 86400 = 3600, so the timer shows one hour. Integer
            // division truncates toward zero, so a deadline 90000 s in the past becomes now -
            // 3600.
            if(_mission.isDaily)
            {
                //時間のゲームと現在のゲームから時間を引く
                long diffSec = m_remainTime - Singleton<UserStatus>.GetInstance().playerBasic.now();
                long diffDay = (diffSec / 86400) * 86400;//余計な秒数を切る(ただし日数は残す)

                //余計な秒数(切り捨てた方)と現在のクライアント時間を足してクライアント時間との差異を作る
                m_remainTime = Singleton<UserStatus>.GetInstance().playerBasic.now() + (diffSec - diffDay);
            }

            float day;
            float h;
            float min;
            float sec;
            string timeStr = Utility.GetRemainTimeMission(m_remainTime, out day, out h, out min, out sec, false);
            this.m_time.text = timeStr;

            m_goFrameLimit.GetComponent<UIWidget>().color = new Color32(0xc8, 0x00, 0x2f, 0xff);
            m_colorSet.m_rootWgt.color = new Color32(0xe1, 0x5a, 0x5a, 0xff);

            UIButton btn = m_colorSet.m_rootBtn;
            Color col = m_colorSet.m_rootWgt.color;

            btn.defaultColor = col;
            btn.hover = col;
            btn.pressed = m_colorSet.m_rootWgt.color * 0.8f;
            btn.pressed.a = 255.0f;
            btn.disabledColor = btn.pressed;

            m_colorSet.m_achieveBarFrmWgt.color = new Color32((int)(150), 0, 0, (int)(255));

            m_keyIconGo.SetActive(false);
        }

        if (m_iconCb != null)
        {
            m_iconCb.stop = true;
        }
        m_iconCb = new TextureAssetCallBack(ref m_icon, string.Empty, _mission.fileIconS, null);



        // Only NEW_ANIM rows slide in from x = 730 to their resting position over 0.4 s. The delay
        // is (_nbNew - _id) × 0.075 + 0.2, so with _nbNew at 3, row 1 waits 0.35 s and row 3 waits
        // 0.2 s; the slide sound uses the same delay.
        if (_mission.stat == GameData.MISSION_STAT.NEW_ANIM)
        {
            Vector3 pos = m_openPos;

            pos.x = 730.0f;
            SetTweenPosition(this.gameObject, ref m_openAnim, pos, m_openPos, 0.4f, UITweener.Method.EaseIn);

            m_openAnim.delay = (_nbNew - _id) * 0.075f + 0.2f;

            SoundManager.GetInstance().SimplePlaySE("Sound/SeMenu/menu_window_slide01", m_openAnim.delay);

        }



        m_goTutorialCursor.SetActive(_isTutCursor);
    }

    /// <summary>
    /// Writes this row's index for MenuMission's LIST step to pick up.
    /// </summary>
    public void OnClick()
    {
        m_list.selectedId = m_id;
    }
}
