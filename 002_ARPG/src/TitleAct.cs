/*
 * Runs a title screen as a step machine that Update polls each frame. START makes sure the app
 * module singleton exists. The logo animation then plays, a pretitle shows for five real-time
 * seconds, and WAIT reveals the title buttons. Update runs a step's entry actions once, when
 * m_step differs from m_stepHis, and then checks that step's exit condition. SetSkip is called
 * from outside; it moves between steps and locks the shared button manager, and the next step's
 * entry block unlocks it. Maintenance, browser-open and clear-cache actions are exposed as flags
 * and callbacks for other code to read.
 */
using UnityEngine;
using System;
using System.IO;

public class TitleAct : Base
{
    public GameObject            m_goBtnInitial;
    public GameObject            m_goBtnContinue;
    public GameObject            m_goTouchScreen;
    public GameObject            m_goChangePlatform;
    public GameObject            m_appModule;
    public GameObject            mMaintenance;
    public UILabel               mAccountIdLbl;
    public Animation             mLogoAct;
    /// <summary>
    /// SetSkip moves each clip here to its end, so these animations need playable clips by the time
    /// a skip can happen.
    /// </summary>
    public Animation[]           mSkipAnims                             = new Animation[3];
    public GameObject            mPretitle;

    private STEP                 m_step;
    /// <summary>
    /// Starts at MAX, a value m_step does not hold at start, so the first Update always runs
    /// START's entry block.
    /// </summary>
    private STEP                 m_stepHis                              = STEP.MAX;
    private float                m_stepTime                             = 0.0f;
    private readonly string      ANIM_BG_NAME                           = "TitleBG01";
    private readonly string      ANIM_LOGO_NAME                         = "TitleLogo01";
    private readonly string      ANIM_LOGOEFF_NAME                      = "TitleAnim01";
    private readonly float       SKIP_START_TIME                        = 7.0f;
    private readonly float       DISABLE_SKIP_TIME                      = 2.0f;
    private float                mShowTitleTime;
    private bool                 mIsOpenWeb;

    /// <summary>
    /// True while the title buttons wait for input or while the maintenance panel is active.
    /// </summary>
    public bool isWait { get { return (m_step == STEP.WAIT || isMaintenance()); } }

    private enum STEP
    {
        START,
        SEGALOGO,
        PRETITLE,
        WAIT,
        LINE_LOGIN,
        END,
        MAX,
    }

    private void GalletecOverrideTitle()
    {
        // Places the agreement button where the take-over button was, then hides the take-over
        // button.
        this.transform.Find("Title/BottomRight/BtnAgreement").position = this.transform.Find("Title/BottomRight/BtnTakeOver").position;
        this.transform.Find("Title/BottomRight/BtnTakeOver").gameObject.SetActive(false);
    }

    private void SetSkipMainCode()
    {
        // Sends OnClick to whichever start button is active; if both are active, continue is
        // clicked first and then initial.
        if (this.m_goBtnContinue.activeSelf)
        {
            this.m_goBtnContinue.SendMessage("OnClick");
        }
        if (this.m_goBtnInitial.activeSelf)
        {
            this.m_goBtnInitial.SendMessage("OnClick");
        }
    }

    private void OnEnable()
    {
        // Every enable hides all entry buttons; the WAIT entry block later decides which become
        // visible.
        this.m_goBtnInitial.SetActive(false);
        this.m_goBtnContinue.SetActive(false);
        this.m_goTouchScreen.SetActive(false);
        this.m_goChangePlatform.SetActive(false);
        string accountId = string.Empty;
        accountId = Boot.GetAccountID(false);
        if (accountId != null)
        {
            // The label's text is used as a format string, with the account ID filling its {0}; a
            // null ID blanks the label instead.
            mAccountIdLbl.text = string.Format(mAccountIdLbl.text, accountId);
        }
        else
        {
            mAccountIdLbl.text = string.Empty;
        }
        Dorbetor.Log.i("TitleACt OnEnables");
    }

    private void Update()
    {
        // Entry actions run once per step change, because m_stepHis is set to match m_step right
        // after the switch.
        if (this.m_step != this.m_stepHis)
        {
            Dorbetor.Log.i("TitleAct Step:" + this.m_step);
            switch (this.m_step)
            {
                case STEP.START:
                    if (MonoSingleton<AppModuleScript>.Exists() == false)
                    {
                        MonoSingleton<AppModuleScript>.GetInstance();
                    }
                    m_goBtnContinue.SetActive(true);
                    break;
                case STEP.SEGALOGO:
                    break;
                case STEP.PRETITLE:
                    mLogoAct.transform.Find("DorbetorLine").gameObject.SetActive(false);
                    mPretitle.SetActive(true);
                    // The deadline uses realtimeSinceStartup, so Time.timeScale does not affect
                    // it; entering at 12.0 s leaves the pretitle on the first frame after 17.0 s.
                    mShowTitleTime = Time.realtimeSinceStartup + 5f;
                    AppButtonManager.getInstance().unlock();
                    break;
                case STEP.WAIT:
                    bool isMaintenance = Singleton<UserStatus>.GetInstance().isMaintenance;
                    // During maintenance the buttons stay hidden, and showButtons(false) then
                    // shows the touch screen only when there is no account ID.
                    this.showButtons(!isMaintenance);
                    this.showLineLoginButton(false);
                    mLogoAct.gameObject.SetActive(false);
                    this.transform.Find("Title").gameObject.SetActive(true);
                    this.GalletecOverrideTitle();
                    AppButtonManager.getInstance().unlock();
                    break;
                case STEP.LINE_LOGIN:
                    AppButtonManager.getInstance().unlock();
                    this.showButtons(false);
                    break;
                case STEP.END:
                    break;
            }
            this.m_stepHis = this.m_step;
            this.m_stepTime = 0.0F;
        }


        // START moves on in the same frame, the logo step waits for mLogoAct to stop, and PRETITLE
        // waits for its deadline; WAIT and LINE_LOGIN change only through SetSkip.
        switch (this.m_step)
        {
            case STEP.START:
                this.m_step = STEP.SEGALOGO;
                break;
            case STEP.SEGALOGO:
                if (mLogoAct.isPlaying == false)
                {
                    this.m_step = STEP.PRETITLE;
                }
                break;
            case STEP.PRETITLE:
                if (Time.realtimeSinceStartup > mShowTitleTime)
                {
                    m_step = STEP.WAIT;
                }
                break;
            case STEP.WAIT:
                break;
        }

        // Reset to zero on each step change, then grows by scaled frame time.
        this.m_stepTime += Time.deltaTime;
    }

    /// <summary>
    /// Returns true only for the move from WAIT to LINE_LOGIN; START, END and the skip cases return
    /// false. Each handled case locks the button manager, and the entry block of the step it sets
    /// unlocks it on the next Update.
    /// </summary>
    public bool SetSkip()
    {
        bool ret = false;
        switch (this.m_step)
        {
            // PRETITLE's entry block never runs when skipping from the logo, so the pretitle is
            // shown here and the DorbetorLine object and timer are left untouched.
            case STEP.SEGALOGO:
                mPretitle.SetActive(true);
                goto case STEP.PRETITLE;
            case STEP.PRETITLE:
                this.m_step = STEP.WAIT;
                mPretitle.transform.Find("Drop01").gameObject.SetActive(false);
                foreach (Animation anim in mSkipAnims)
                {
                    // Setting time to the clip length puts each animation on its final frame.
                    anim[anim.clip.name].time = anim[anim.clip.name].length;
                }
                AppButtonManager.getInstance().setLock();

                break;
            case STEP.WAIT:
                this.m_step = STEP.LINE_LOGIN;
                ret = true;
                AppButtonManager.getInstance().setLock();
                break;
            case STEP.LINE_LOGIN:
                this.m_step = STEP.WAIT;
                AppButtonManager.getInstance().setLock();
                break;
        }
        return ret;
    }

    public void showButtons(bool show)
    {
        // With no account ID, the first-start button follows show and the touch screen does the
        // opposite; with an ID, the touch screen and its sprite follow show.
        if (string.IsNullOrEmpty(Boot.GetAccountID(false)))
        {
            this.transform.Find("Title/TitlePanel/Btn_FirstStart").gameObject.SetActive(show);
            this.transform.Find("Touch Screen").gameObject.SetActive(!show);
        }
        else
        {
            this.transform.Find("Touch Screen").gameObject.SetActive(show);
            this.transform.Find("Touch Screen/Sprite").gameObject.SetActive(show);
        }
        // These three controls follow show whether or not an account ID exists.
        this.transform.Find("Title/BottomRight/BtnAgreement").gameObject.SetActive(show);
        this.transform.Find("Title/BottomRight/AcountID").gameObject.SetActive(show);
        this.transform.Find("Title/BottomLeft/BtnClearCache").gameObject.SetActive(show);
    }

    public void showLineLoginButton(bool show)
    {
        // Showing this button also forces the touch screen on, while hiding it leaves the touch
        // screen as it was.
        this.transform.Find("Title/TitlePanel/LineLogin").gameObject.SetActive(show);
        if (show == true)
        {
            this.transform.Find("Touch Screen").gameObject.SetActive(true);
        }
    }

    public void SetSoundDebug()
    {
        Dorbetor.Scene.LoadLevel("SoundDebug", false);
    }

    private string GetRevision()
    {
        string retRevision = string.Empty;
        try
        {
            // Only the first line of this file is read; any I/O error is written to the console
            // and an empty string is returned.
            string filePath = Application.dataPath + "/Resources/revision.txt";
            using (StreamReader sr = new StreamReader(filePath))
            {
                string text = sr.ReadLine();
                if (text != null)
                {
                    // "Revision: "を削除します。
                    retRevision = text.Replace("Revision: ", string.Empty);
                }
            }
        }
        catch (System.Exception e)
        {
            System.Console.WriteLine("BuildProject.getRevision Error!");
            System.Console.WriteLine(e.Message);
        }
        return retRevision;
    }

    public void openMaintenance()
    {
        mMaintenance.SetActive(true);
    }

	public bool isMaintenance()
	{
        // Maintenance state is only whether the panel is active, so openMaintenance sets it and
        // isWait reads it.
        return mMaintenance.activeSelf;
	}

    // ブラウザを開くため待つ
	public void OnClickMaintenanceDetail()
	{
        mIsOpenWeb = true;
	}

	public bool isOpenWeb()
	{
        // This is a read-once flag: it reports whether the detail button was clicked since the
        // last call and clears it, so each click is seen once.
        bool web = mIsOpenWeb;
        mIsOpenWeb = false;
        return web;
	}

    public void OnClickMaintenanceUpdate()
    {
        Boot.reboot(Boot.Reboot.Logout);
    }

    public void OnClickClearCache()
    {
        // On confirm, the asset bundle cache is cleared and a second window opens, whose callback
        // unlocks the buttons; on cancel, they are unlocked at once.
        var win = MonoSingleton<CommonWindow>.GetInstance();
        win.Open("ClearCacheSelRequest", () =>
        {
            AssetbundleLoader2.getInstance().clearCache();
            MonoSingleton<CommonWindow>.GetInstance().Open("ClearCacheCnfRequest", () => {
                AppButtonManager.getInstance().unlock();
            }, null);

        }, () =>
        {
            AppButtonManager.getInstance().unlock();
        });
        // Fills the [asver] token in the body of the window just opened with the loader's version
        // string.
        win.SetBodyReplace("[asver]", AssetbundleLoader2.getVersion());
    }
}
