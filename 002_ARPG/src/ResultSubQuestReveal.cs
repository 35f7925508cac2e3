/*
 * Shows the dungeon result's xlink entries one popup at a time, each with two soul icons and a
 * fading message. Show fills the popup from the first entry, removes that entry and scales the
 * frame in. OK, from the button or the gamepad, scales it out, and TweenEndedCb shows the next
 * entry or hides the popup once the list is empty. LateInit must run first to find the widgets.
 */
using UnityEngine;

public class ResultSubQuestReveal : MonoBhvEx {

    /// <summary>
    /// Static, so every instance shares it; UnLateInit cleans it up and clears it.
    /// </summary>
    private static SoundManager sm = null;

    Texture mBlankIcon;

    class SoulWrapper {
        UITexture mTex;
        UILabel mLbl;
        public SoulWrapper(Transform tran) {
            mTex = tran.BrutalFind("Img").GetComponent<UITexture>();
            mLbl = tran.BrutalFind("Name").GetComponent<UILabel>();
        }

        public void SetData(int stdId, string imgName, string soulName, Texture blankIcon) {
            // The blank icon is set first, then a TextureAssetCallBack is created for imgName with
            // a ref to the texture; stdId is stored on the texture's EventListener.
            mTex.mainTexture = blankIcon;
            var newAsset = new TextureAssetCallBack(ref mTex, imgName);
            EventListener.Get(mTex.gameObject).mStdId = stdId;
            mLbl.text = Utility.ConvMesString(soulName);
        }
    }

    SoulWrapper mSoul1;
    SoulWrapper mSoul2;

    class MsgBoard {
        UILabel mLbl;
        CustomEase.EaseVal mStrEv = new CustomEase.EaseVal(0f);
        public MsgBoard(Transform tran) {
            mLbl = tran.BrutalFind("Msg").GetComponent<UILabel>();
        }
        public void Uninit() {
        }
        public void SetData(string str) {
            mLbl.text = Utility.ConvMesString(str);
            // The label starts invisible and its alpha is eased from 0 toward 1; Step writes the
            // eased value only while the ease reports progress.
            mLbl.alpha = 0f;
            mStrEv.FromTo(0f, 1f, 1f);
        }
        public void Step() {
            if(mStrEv.Step()) {
                mLbl.alpha = mStrEv.Get();
            }
        }
    }
    MsgBoard mMsgBoard;

    ResultStatusMain.AnimScale mAnimScale;

    Transform mOkBtnTran;

    protected override void OnInit() {
		// Kept hidden until Show.
		gameObject.SetActive( false );
	}

    protected override void LateInit()
    {
        sm = SoundManager.GetInstance();

        Transform winTran = transform.
            BrutalFind("RewardFrame");

        mOkBtnTran = winTran.BrutalFind("OkBtn");
        mAnimScale = new ResultStatusMain.AnimScale(winTran, true, true, initScale: 0f);

        Transform conWrTran = winTran.BrutalFind("ContentWrapper");

        mSoul1 = new SoulWrapper(conWrTran.BrutalFind("Soul1"));
        mSoul2 = new SoulWrapper(conWrTran.BrutalFind("Soul2"));

        mMsgBoard = new MsgBoard(conWrTran.BrutalFind("MessageBoard"));

        EventListener.Get(mOkBtnTran.gameObject).mOnClick 
            = OkBtnClicked;

        mBlankIcon = (Texture)Resources.Load("Menu/card_blank_s", typeof(Texture));
    }
    protected override void UnLateInit() {
        sm.SimpleOneTimeCleanUp();
        sm = null;
    }

    public void Show(RequestManager.RequestCb animEndCb = null)
    {
        // A null or empty list ends at once. Each call consumes xlink[0], so repeated calls walk
        // the list; the gamepad event pushed below lets select act as OK.
        SecureInit();
        var result = Singleton<UserStatus>.GetInstance().dungeonResult;
        if (result.xlink == null || result.xlink.Count == 0) {
            EndScene();
            return;
        }

        var link = result.xlink[0];

        mSoul1.SetData(link.spiritStdId1, link.spiritIcon1, link.spiritName1,
            mBlankIcon);
        mSoul2.SetData(link.spiritStdId2, link.spiritIcon2, link.spiritName2,
            mBlankIcon);

        mMsgBoard.SetData(link.info);

        result.xlink.RemoveAt(0);

        this.gameObject.SetActive(true);

        mAnimScale.ScaleTo(1f, 0.2f, animEndCb);

        KeyboardGamepad.push(new KeyboardGamepad.Event()
        {
            mSelectBtnCb = OkBtnCode,
        }
        );
    }

    void OkBtnCode() {
        // Sends the gamepad select through the OK button's OnClick message.
        mOkBtnTran.SendMessage("OnClick");
    }

    void OkBtnClicked(GameObject go) {
        mAnimScale.ScaleTo(0f, 0.2f, TweenEndedCb);

        // Removes the gamepad event so that Show, when it runs again, does not leave a second one
        // behind.
        KeyboardGamepad.removeEventContainsCb(OkBtnCode);
    }

    public void TweenEndedCb() {
        var result = Singleton<UserStatus>.GetInstance().dungeonResult;
        // After the scale-out, the next entry is shown, or the popup ends once the list is empty.
        if(result.xlink.Count == 0) {
            EndScene();
        } else {
            Show(TweenEndedShowNextCb);
        }
    }
    public void TweenEndedShowNextCb() {
        this.gameObject.SetActive(true);
    }

    void Update() {
        // While the scale step returns true, the message fade is not advanced, so the text fades
        // in only after the frame animation.
        if (mAnimScale.Step()) {
            return;
        }
        mMsgBoard.Step();

    }


    public void EndScene() {
        mMsgBoard.Uninit();
        mBlankIcon = null;
        this.gameObject.SetActive(false);
    }

    public bool isEnded
    {
        get { return true; }
    }
}
