/*
 * A chat input window with three preset tabs, a free-text tab and a log tab. ClickTab switches the
 * visible panel and tells ActionMain whether the player is typing. Presets are sent directly,
 * while free text goes through a server request whose callback sends it. Closing, whether by the
 * button, by the gamepad or after sending, removes the input delegates and the keyboard event that
 * OnEnable added.
 */
using UnityEngine;
using System.Collections.Generic;

public class Action2DChatWindow : Base
{
  private enum TAB_TYPE{
    PRESET1,
    PRESET2,
    PRESET3,
    INPUT,
    LOG,
    MAX
  }

  public List<Action2DChatWindowTab>    m_tabList = null;
  public List<UILabel>    m_presetList = null;
  public GameObject       m_goPreset = null;
  public GameObject       m_goInput = null;
  public GameObject       m_goLog = null;
  public UILabel          m_logLabel = null;
  public UIInputLostFocusSubmit    m_inputInput = null;
  public UILabel          m_inputLabel = null;
  public GameObject       m_selectIcon = null;

  private TAB_TYPE        m_enableTab = TAB_TYPE.PRESET1;

  private Transform       mCloseBtnTran = null;  // penmode 対応

  void Awake()
  {
    Dorbetor.Log.level(Dorbetor.Log.LEVEL.VERBOSE);
    m_inputInput.defaultText = "タップで入力します";
  }

  void Start()
  {
  }

  void OnInputSubmit()
  {
    // The message is submitted only when the validator returns false.
    bool valid = ArpgExtensions.InvalidCharValidator(m_inputInput);
    if(!valid) {
      SubmitInput();
    }
  }

  void OnLostFocus()
  {
    ArpgExtensions.InvalidCharValidator(m_inputInput);
  }

  void OnEnable()
  {
    // The delegates are replaced on each enable and set to null in close, so they do not pile up.
    m_inputInput.onSubmit = new List<EventDelegate> { new EventDelegate(OnInputSubmit) };
    m_inputInput.onLostFocus = new List<EventDelegate> { new EventDelegate(OnLostFocus) };
    // Reopening the window restores the last selected tab.
    ClickTab((int)m_enableTab);

    if (mCloseBtnTran == null) {
      mCloseBtnTran = this.transform.BrutalFind("Anchor/BtnClose");
    }
    KeyboardGamepad.push(new KeyboardGamepad.Event { mSelectBtnCb=ClickCloseCode });  // penmode 対応
  }

  public void ClickTab(int _id)
  {
    m_enableTab = (TAB_TYPE)_id;

    Vector3 pos = m_selectIcon.transform.localPosition;
    // The icon's y moves down 100 per tab: tab 0 sits at 200, INPUT (3) at -100 and LOG (4) at
    // -200.
    pos.y = (_id * -100) + 200;
    m_selectIcon.transform.localPosition = pos;

    if(m_enableTab == TAB_TYPE.PRESET1 ||
       m_enableTab == TAB_TYPE.PRESET2 ||
       m_enableTab == TAB_TYPE.PRESET3)
    {
      m_goPreset.SetActive(true);
      m_goInput.SetActive(false);
      m_goLog.SetActive(false);

      // The tab id also indexes preList, so only ids 0 to 2 reach here.
      setPresetTab(_id);
    }
    else if(m_enableTab == TAB_TYPE.INPUT)
    {
      m_goPreset.SetActive(false);
      m_goInput.SetActive(true);
      m_goLog.SetActive(false);

      m_inputInput.isSelected = true;
    }
    else if(m_enableTab == TAB_TYPE.LOG)
    {
      m_goPreset.SetActive(false);
      m_goInput.SetActive(false);
      m_goLog.SetActive(true);
    }

    // Only the INPUT tab reports typing, so switching away from it clears the indicator.
    ActionMain.getInstance().sendIsTyping(m_enableTab == TAB_TYPE.INPUT);
  }

  private void close()
  {
    close(false);
  }

  private void close(bool msgSent)
  {
    KeyboardGamepad.removeEventContainsCb(ClickCloseCode);  // penmode 対応
    // When a message was sent, the typing flag is not reset here.
    if(!msgSent) {
      ActionMain.getInstance().sendIsTyping(false);
    }
    m_inputInput.onValidate = null;
    m_inputInput.onSubmit = null;
    m_inputInput.onLostFocus = null;
    gameObject.SetActive(false);
  }

  // penmode 対応
  public void ClickCloseCode()
  {
    mCloseBtnTran.SendMessage("OnClick");
  }

  public void ClickClose()
  {
    SoundManager.GetInstance().PlayOneShot("Sound/SeSystem/sys_touch_no02");
    close();
    Dorbetor.Log.i("Click close");
  }

  private void SetPresetStr(int _id, string _str)
  {
    m_presetList[ _id ].text = _str;
  }

  private void SetLogStr(string _str)
  {
    m_logLabel.text = _str;
  }

  public void AddLogStr(string _str)
  {
    // The newest entry goes on top.
    m_logLabel.text = string.Format("{0}\n{1}", _str, m_logLabel.text);
    BoxCollider col = m_logLabel.GetComponent<BoxCollider>();
    Vector2 size = m_logLabel.GetComponent<UIWidget>().localSize;
    // The collider takes the label's size and is shifted down by half its height, so it covers the
    // text below the label's origin.
    col.center = new Vector3(0, -size.y / 2, 0);
    col.size = size;
  }
  

  private string[][] preList;
  public void initPresetList(string[][] list)
  {
    preList = list;
    ClickTab(0);
    SetLogStr(string.Empty);
  }
  
  private void setPresetTab(int id) {
    // cur must hold at least as many strings as m_presetList has rows.
    string[] cur = preList[id];
    for(int i = 0, m = m_presetList.Count; i < m; i++) {
      SetPresetStr(i, cur[i]);
    }
  }

  private void sendChatMessage(string msg) {
    ActionMain.getInstance().sendChatMessage(msg, false);
    SoundManager.GetInstance().PlayOneShot("Sound/SeSystem/sys_send01");
    close(true);
    Dorbetor.Log.d(msg);
  }

  /// <summary>
  /// InputText
  /// </summary>
  private void SubmitInput()
  {
    string msg = m_inputLabel.text;
    if(msg.Length <= 0) { return; }
    // The input is cleared before the request, and msg keeps the text so the callback still sends
    // it.
    m_inputInput.value = m_inputLabel.text = string.Empty;
    int level = (int)ActionMain.getInstance().getRoomId();
    MonoSingleton<RequestManager>.GetInstance().RequestMeetingFreeChat(() => { sendChatMessage(msg); }, level, msg);
  }

  //固定チャット入力
  void ButtonUp(Action2D.Button b)
  {
    // Preset buttons are offset by 15, so a button with value 15 sends preset row 0.
    int tmp = (int)b - 15;
    sendChatMessage(m_presetList[tmp].text);
  }

  void ButtonDown(Action2D.Button b)
  {
  }
}
