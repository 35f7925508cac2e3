using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Root of the Adventure scene: plays one story (AdvData rows of m_dungeonId and m_advType, from
/// RequestAdvData) and then leaves. Callers set the static fields before loading the scene.
/// The rows run in order: SHOW_/CHANGE_ put a texture at the left, right, centre or picture slot,
/// HIDE_ clear it, SHOW_MES writes the speaker and the text, BG changes the background, BGM /
/// BGM_STOP / BGM_CONTINUE drive the music, WAIT_500 / WAIT_1000 wait, the fades set the fade
/// widget; a row with isWaitTap waits for a click on the screen ("TapArea"). "SkipBtn" ends the
/// story at once. At the end: back to the story archive (m_backToStorySel) or the menu
/// (m_backToMenu); otherwise the story's place in the game decides: before a dungeon the battle,
/// the first introduction the character creation, the second one the gacha (tutorial), after a
/// dungeon the menu. Before a dungeon, the run is matched first (the tutorial's dungeon fetched and set up). The flags are cleared once used.
/// </summary>
public class AdvController : MonoBehaviour {
	public static int m_dungeonId = 0;
	public static AdvData.TYPE m_advType = AdvData.TYPE.NO;
	public static bool m_backToMenu = false;
	public static bool m_backToStorySel = false;

	private enum STEP { WAIT_SKEY, REQUEST, PLAY, END, DUNGEON, MATCHING }

	private STEP m_step = STEP.WAIT_SKEY;
	private List<AdvData.Data> m_rows;
	private int m_rowIdx;
	private float m_wait;
	private bool m_waitTap;
	private bool m_switching;

	private UITexture[] m_slots;
	private TextureAssetCallBack[] m_slotCbs;
	private UITexture m_bg;
	private TextureAssetCallBack m_bgCb;
	private UIWidget m_fade;
	private GameObject m_mesWindow;
	private UILabel m_nameLbl;
	private UILabel m_mesLbl;

	void Awake() {
		Boot.Init();
		MonoSingleton<CommonWindow>.GetInstance().Load();
		Singleton<TextResourceManager>.GetInstance().Load();

		Transform root = transform;
		string[] slotNames = { "Left", "Right", "Center", "Pic" };
		m_slots = new UITexture[slotNames.Length];
		m_slotCbs = new TextureAssetCallBack[slotNames.Length];
		for (int i = 0; i < slotNames.Length; ++i) {
			m_slots[i] = root.BrutalFind(slotNames[i]).GetComponent<UITexture>();
			m_slots[i].gameObject.SetActive(false);
		}
		m_bg = root.BrutalFind("Bg").GetComponent<UITexture>();
		m_fade = root.BrutalFind("Fade").GetComponent<UIWidget>();
		m_fade.alpha = 0f;
		m_mesWindow = root.BrutalFind("MesWindow").gameObject;
		m_nameLbl = m_mesWindow.transform.BrutalFind("Name").GetComponent<UILabel>();
		m_mesLbl = m_mesWindow.transform.BrutalFind("Message").GetComponent<UILabel>();
		m_mesWindow.SetActive(false);
		EventListener.Get(root.BrutalFind("TapArea").gameObject).mOnClick = TapClicked;
		EventListener.Get(root.BrutalFind("SkipBtn").gameObject).mOnClick = SkipClicked;
	}

	void Update() {
		switch (m_step) {
		case STEP.WAIT_SKEY:
			if (Singleton<UserStatus>.GetInstance().sKey != null) {
				// RequestAdvData keeps the rows it has when their dungeon matches; another story of that dungeon needs its own rows
				List<AdvData.Data> had = Singleton<UserStatus>.GetInstance().advData;
				if (had != null && had.Count > 0 && had[0].type != m_advType) Singleton<UserStatus>.GetInstance().advData = null;
				MonoSingleton<RequestManager>.GetInstance().RequestAdvData(m_dungeonId, m_advType);
				m_step = STEP.REQUEST;
			}
			break;
		case STEP.REQUEST:
			if (!MonoSingleton<RequestManager>.GetInstance().GetIsRequesting()) {
				m_rows = Singleton<UserStatus>.GetInstance().advData ?? new List<AdvData.Data>();
				m_rowIdx = 0;
				m_step = STEP.PLAY;
			}
			break;
		case STEP.PLAY:
			if (m_waitTap) break;
			if (m_wait > 0f) {
				m_wait -= Time.deltaTime;
				break;
			}
			while (m_step == STEP.PLAY && !m_waitTap && m_wait <= 0f) {
				if (m_rowIdx >= m_rows.Count) {
					m_step = STEP.END;
					break;
				}
				AdvData.Data row = m_rows[m_rowIdx++];
				Exec(row);
				if (row.isWaitTap) m_waitTap = true;
			}
			break;
		case STEP.END:
			Leave();
			break;
		case STEP.DUNGEON:
			// The tutorial's first dungeon, which no caller sets up: a solo run of it, as MenuCommonTutorial sets one.
			if (!MonoSingleton<RequestManager>.GetInstance().GetIsRequesting()) {
				ActionSettings.clearInviteDatas();
				ActionSettings.clearCpuDatas();
				ActionSettings.matchingType = Matching.ConnectType.SINGLE;
				ActionSettings.ticketId = 0;
				ActionSettings.setDungeon(UserStatus.getInstance().playerDungeon);
				ActionSettings.setUserList(null);
				MenuMatching.Create(SceneName.Adventure.ToString());
				m_step = STEP.MATCHING;
			}
			break;
		case STEP.MATCHING:
			if (MenuMatching.GetState() == MenuMatching.STATE.HAS_CONNECTION && !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting()) {
				MenuMatching.SetActionScene();
			}
			break;
		}
	}

	private void Exec(AdvData.Data row) {
		int c = (int)row.cmd;
		if (c >= (int)AdvData.CMD.SHOW_LEFT && c <= (int)AdvData.CMD.SHOW_PIC) {
			SetSlot(c - (int)AdvData.CMD.SHOW_LEFT, row);
		} else if (c >= (int)AdvData.CMD.CHANGE_LEFT && c <= (int)AdvData.CMD.CHANGE_PIC) {
			SetSlot(c - (int)AdvData.CMD.CHANGE_LEFT, row);
		} else if (c >= (int)AdvData.CMD.HIDE_LEFT && c <= (int)AdvData.CMD.HIDE_PIC) {
			m_slots[c - (int)AdvData.CMD.HIDE_LEFT].gameObject.SetActive(false);
		}
		switch (row.cmd) {
		case AdvData.CMD.SHOW_MES:
			m_mesWindow.SetActive(true);
			m_nameLbl.text = row.charaName;
			m_mesLbl.text = Utility.ConvMesString(row.message);
			if (row.fontSize > 0) m_mesLbl.fontSize = row.fontSize;
			break;
		case AdvData.CMD.HIDE_MES_WINDOW:
			m_mesWindow.SetActive(false);
			break;
		case AdvData.CMD.BG:
			if (m_bgCb != null) m_bgCb.stop = true;
			m_bgCb = new TextureAssetCallBack(ref m_bg, string.Empty, "Adv/" + row.texture + ".jpg", null, true);
			break;
		case AdvData.CMD.BGM:
			SoundManager.GetInstance().PlayAb(SoundManager.KEY_BGM, SoundManager.VOL_BGM, row.sound, true);
			break;
		case AdvData.CMD.BGM_STOP:
			SoundManager.GetInstance().Stop(SoundManager.KEY_BGM);
			break;
		case AdvData.CMD.WAIT_500:
			m_wait = 0.5f;
			break;
		case AdvData.CMD.WAIT_1000:
			m_wait = 1f;
			break;
		case AdvData.CMD.WHITE_OUT:
		case AdvData.CMD.BLACK_OUT:
		case AdvData.CMD.FADEOUT_BG:
			m_fade.color = row.cmd == AdvData.CMD.WHITE_OUT ? Color.white : Color.black;
			m_fade.alpha = 1f;
			break;
		case AdvData.CMD.WHITE_IN:
		case AdvData.CMD.BLACK_IN:
		case AdvData.CMD.FADEIN_BG:
			m_fade.alpha = 0f;
			break;
		}
	}

	private void SetSlot(int idx, AdvData.Data row) {
		UITexture tex = m_slots[idx];
		if (m_slotCbs[idx] != null) m_slotCbs[idx].stop = true;
		m_slotCbs[idx] = new TextureAssetCallBack(ref m_slots[idx], string.Empty, "Adv/" + row.texture + ".png", null, true);
		Vector3 s = tex.transform.localScale;
		s.x = Mathf.Abs(s.x) * (row.isTexRev ? -1f : 1f);
		tex.transform.localScale = s;
		tex.gameObject.SetActive(true);
	}

	private void TapClicked(GameObject go) {
		m_waitTap = false;
		m_wait = 0f;
	}

	private void SkipClicked(GameObject go) {
		if (m_step == STEP.PLAY) m_step = STEP.END;
	}

	private void Leave() {
		if (m_switching) return;
		m_switching = true;
		string next;
		if (m_backToStorySel) {
			next = SceneName.StorySel.ToString();
		} else if (m_backToMenu) {
			next = SceneName.Menu.ToString();
		} else {
			switch (m_advType) {
			case AdvData.TYPE.BEFORE_DUNGEON:
				// The callers skip matching for a dungeon with a story before it: the run is matched here, then the battle loads.
				Quest.Dungeon d = ActionSettings.getDungeon();
				if (d == null || d.stdId != m_dungeonId) {
					MonoSingleton<RequestManager>.GetInstance().RequestPlayerDungeon(m_dungeonId);
					m_step = STEP.DUNGEON;
				} else {
					MenuMatching.Create(SceneName.Adventure.ToString());
					m_step = STEP.MATCHING;
				}
				return;
			case AdvData.TYPE.INTRO:
				CharaCreationMain.isEditMode = false;
				next = SceneName.CharaCreation.ToString();
				break;
			case AdvData.TYPE.INTRO2: next = SceneName.Gacha.ToString(); break;
			default: next = SceneName.Menu.ToString(); break;
			}
		}
		m_backToMenu = false;
		m_backToStorySel = false;
		Dorbetor.Scene.LoadLevel(next, false);
	}
}
