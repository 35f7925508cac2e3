/*
 * Shows a chat bubble that holds either a typing indicator of one to three dots or the posted
 * text, and eases its width to fit. Hiding is scheduled with Invoke on the method named in func. A
 * bubble with an Animation component (isMeetingRoom) takes its timing from that clip instead of
 * fixed delays.
 */
using UnityEngine;

public class Action2DChat : Base {
  public UISprite sprite;
  public UILabel label;
  private bool mIsInvoking = false;
  private bool mIsTyping = false;
  private int mNofDots = 0;
  private float mAnimStopTime = float.MaxValue;
  private float mAnimSpd = 0f;
  private string mUpdateMsg = string.Empty;
  private CustomEase.EaseVal mWinWEv = null;
  private string func = "show";

  public void Init(Action2D.Mode mode) {
    if(mWinWEv == null) {
      // Only the first call creates the ease, so later calls keep the easing of the first mode.
      mWinWEv = new CustomEase.EaseVal(sprite.width, null);
      if(mode == Action2D.Mode.Meeting) { mWinWEv.SetEaseEquation(CustomEase.EaseFunc.BounceOut); } else { mWinWEv.SetEaseEquation(CustomEase.EaseFunc.QuadInOut); }
    }
  }

  public void setIsTyping(bool isTyping, bool msgPosted=false) {
    AnimationState taState = null;
    if(isMeetingRoom) {
      taState = animation[animation.clip.name];
    }
    if(mIsTyping == isTyping) {return;}
    mIsTyping = isTyping;
    if(isTyping) { SetGoActive(true); }
    if(taState != null) {
      if(isTyping) {
        if(mIsInvoking) { CancelInvoke(func); }
        // 3.4 + 0.9 gives 4.3 s, the same point the not-typing branch resumes from when no message
        // was posted; Update freezes the clip there until typing ends.
        mAnimStopTime = Time.time + /* 3単語目の末尾まで然程かかる時間 */3.4f + /* 再生を停止させるまで余裕をもたせる */0.9f;
        taState.time = 0;
        mAnimSpd = taState.normalizedSpeed;
        // The dot count cycles with whole seconds: at 7.5 s, 7 % 3 = 1 gives two dots.
        int latestNofDots = (1 + (int)Time.time % 3);
        mNofDots = latestNofDots;
        // The dots wait in mUpdateMsg and reach the label only when the width ease finishes, in
        // Update.
        mUpdateMsg = string.Empty.PadLeft(latestNofDots, '.');
        label.text = string.Empty;
        mWinWEv.To(128, 0.3f);
        sprite.color = Color.white;
      } else {
        taState.time = (msgPosted) ? 0.3f : 4.3f;
        taState.normalizedSpeed = mAnimSpd;
        // The hide comes when the clip ends; e.g. a 5 s clip resumed at 4.3 s hides after 0.7 s.
        // When msgPosted is set, setText schedules the hide instead.
        if(!msgPosted) { InvokHiding(taState.length - taState.time); }
      }
    } else {
      if(isTyping) {
        if(mIsInvoking) { CancelInvoke(func); }
        mAnimStopTime = float.MaxValue;
        int latestNofDots = (1 + (int)Time.time % 3);
        mNofDots = latestNofDots;
        mUpdateMsg = string.Empty.PadLeft(latestNofDots, '.');
        label.text = string.Empty;
        mWinWEv.To(128, 0.3f);
        sprite.color = Color.white;
      } else {
        if(!msgPosted) { InvokHiding(3f); }
      }
    }
  }

  private void Update() {
    bool changing = mWinWEv.Step();
    if(changing) {
      sprite.width = (int)mWinWEv.Get();
      // Text appears only once the width ease completes, so it never shows in a half-sized bubble.
      if(mWinWEv.GetProgress() == 1) {
        label.text = mUpdateMsg;
      }
    }
    if(mIsTyping) {
      if(mAnimStopTime < Time.time) {
        mAnimStopTime = float.MaxValue;
        animation[animation.clip.name].normalizedSpeed = 0;
      }
      if(!changing) {
        int latestNofDots = (1 + (int)Time.time % 3);
        if(mNofDots != latestNofDots) {
          mNofDots = latestNofDots;
          label.text = string.Empty.PadLeft(latestNofDots, '.');
        }
      }
    }
  }

  private void InvokHiding(float time) {
    if(mIsInvoking) { CancelInvoke(func); }
    mIsInvoking = true;
    Invoke(func, time);
  }

  private bool isMeetingRoom {
    get {
      return (animation != null);
    }
  }

  public void setText(string text, bool auto, float time=3f) {
    setIsTyping(false, true);
    if(isMeetingRoom) {
      AnimationState taState = animation[animation.clip.name];
      // In the meeting room the hide delay becomes the clip's remaining time, which overrides the
      // time argument.
      if(gameObject.activeSelf) { taState.time = 0.3f; }
      time = taState.length - taState.time;
    }
    if(!auto) { label.overflowMethod = UILabel.Overflow.ClampContent; }
    // The text is set and laid out only to measure printedSize, then cleared; Update puts it back
    // once the width, at least 128 or else text width plus 60, is reached.
    label.text = mUpdateMsg = text;
    label.ProcessText();
    mWinWEv.To((float)Mathf.Max(128, label.printedSize.x + 60), 0.3f);
    label.text = string.Empty;
    sprite.color = new Color((auto) ? 0.39215687f : 1, 1, 1);
    SetGoActive(true);
    InvokHiding(time);
  }

  /// <summary>
  /// 表示のオンオフ
  /// </summary>
  /// <param name="activate"></param>
  private void SetGoActive(bool activate) {
    if(activate) {
      gameObject.SetActive(true);
      if(isMeetingRoom) { } else {
        TweenPosition tp_0 = gameObject.GetComponent<TweenPosition>();
        if(tp_0 != null) {
          tp_0.ResetToBeginning();
          tp_0.PlayForward();
        }
      }
    } else {
      gameObject.SetActive(false);
    }
  }

  /// <summary>
  /// InvokHiding
  /// </summary>
  private void show() {
    // Runs through InvokHiding's Invoke and hides the bubble, despite its name.
    mIsInvoking = false;
    SetGoActive(false);
  }
}
