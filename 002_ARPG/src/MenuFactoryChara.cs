/*
 * Drives a menu navigator character panel. SetBegin records the character type, starts loading its
 * texture and builds its message list from UserStatus data. Each Update advances the message
 * timer, and once the texture reports ready it eases the panel up from a hidden Y position. When
 * the ease reaches 1 the speech balloon is opened. SetEnd either hides the panel at once while it
 * is still loading, or eases it back down and deactivates it when the ease reaches 0. Per-type
 * layout comes from CHARA_TR_TBL, and a per-type flag keeps the appearance voice to one play per
 * showing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MenuFactoryChara : MonoBhvEx
{
	public UITexture m_texChara;

	public UILabel m_voiceText;

	public Animation m_balloonAnim;

	public UIWidget m_ballonFrame;

	private GameData.NAVI_CHARA_TYPE m_type;

	private TextureAssetCallBack m_texCallBack;

	/// <summary>
	/// Set to true when a type's appearance voice has played, and reset by SetEnd or SetEndAnim so
	/// the voice plays again on the next showing.
	/// </summary>
	private Dictionary<GameData.NAVI_CHARA_TYPE, bool> m_IsPlayApperVoiceList;

	/// <summary>
	/// Eased progress from 0 to 1 that Update maps between sPos (hidden) and ePos (shown).
	/// </summary>
	private CustomEase.EaseVal mPosEv;

	private Vector3 sPos;

	private Vector3 ePos;

	private Vector3 nowPos;

	private readonly string ANIM_BALLOON_NAME = "MenuCharaBalloon";

	/// <summary>
	/// Per-type layout: where the character settles, where the balloon sits, and how wide the
	/// balloon is. Entries built with no arguments take the CharaTr defaults. A type missing from
	/// this table makes the indexers in SetBeginAnim and SetData throw KeyNotFoundException.
	/// </summary>
	private Dictionary<GameData.NAVI_CHARA_TYPE, CharaTr> CHARA_TR_TBL = new Dictionary<GameData.NAVI_CHARA_TYPE, CharaTr>
	{
		{
			GameData.NAVI_CHARA_TYPE.PHARMACY,
			new CharaTr()
		},
		{
			GameData.NAVI_CHARA_TYPE.MATERIAL,
			new CharaTr()
		},
		{
			GameData.NAVI_CHARA_TYPE.MAGIC,
			new CharaTr()
		},
		{
			GameData.NAVI_CHARA_TYPE.TRAIN,
			new CharaTr(new Vector3(-294f, -73f, 0f), new Vector3(-70f, 178f, 0f), 230)
		},
		{
			GameData.NAVI_CHARA_TYPE.EVO,
			new CharaTr(new Vector3(-294f, -73f, 0f), new Vector3(-66f, 178f, 0f), 244)
		},
		{
			GameData.NAVI_CHARA_TYPE.ADDON,
			new CharaTr(new Vector3(-294f, -73f, 0f), new Vector3(-59f, 178f, 0f), 250)
		},
		{
			GameData.NAVI_CHARA_TYPE.MISSION_LIST,
			new CharaTr(new Vector3(-311f, -110f, 0f), new Vector3(-10f, 250f, 0f))
		},
		{
			GameData.NAVI_CHARA_TYPE.MISSION_CLEAR,
			new CharaTr(new Vector3(-311f, -110f, 0f), new Vector3(-10f, 250f, 0f))
		},
		{
			GameData.NAVI_CHARA_TYPE.SHOP,
			new CharaTr()
		},
		{
			GameData.NAVI_CHARA_TYPE.RARE_STONE,
			new CharaTr()
		},
		{
			GameData.NAVI_CHARA_TYPE.EVENT1,
			new CharaTr()
		},
		{
			GameData.NAVI_CHARA_TYPE.EVENT2,
			new CharaTr()
		},
		{
			GameData.NAVI_CHARA_TYPE.CP_PURCHASE,
			new CharaTr()
		}
	};

	/// <summary>
	/// Replaces the messages with text-only entries (id 0, no voice file) and restarts the balloon
	/// animation. Setting m_voiceTime to 0 makes the next UpdateVoice call show a message at once.
	/// </summary>
	public List<string> voiceList
	{
		set
		{
			m_voiceList = new List<VoiceText>();
			for (int i = 0; i < value.Count; i++)
			{
				VoiceText voiceText = new VoiceText();
				voiceText.text = value[i];
				m_voiceList.Add(voiceText);
			}
			m_balloonAnim.Play(ANIM_BALLOON_NAME);
			m_voiceTime = 0f;
			m_voiceId = UnityEngine.Random.Range(0, m_voiceList.Count);
		}
	}

	private static readonly float mHiddenYPos = -680f;

	private List<VoiceText> m_voiceList;

	private int m_voiceId;

	/// <summary>
	/// Time after which UpdateVoice advances to the next message. The MaxValue start holds it back
	/// until a list is set.
	/// </summary>
	private float m_voiceTime = float.MaxValue;

	protected override void OnInit()
	{
		base.gameObject.SetActive(false);
	}

	/// <summary>
	/// Keeps the current x but moves the panel to the hidden Y, so the first ease starts
	/// off-screen. All appearance flags start false.
	/// </summary>
	protected override void LateInit()
	{
		mPosEv = new CustomEase.EaseVal();
		mPosEv.SetEaseEquation(CustomEase.EaseFunc.CubicOut);
		nowPos = base.transform.localPosition;
		nowPos.y = mHiddenYPos;
		base.transform.localPosition = nowPos;
		m_IsPlayApperVoiceList = new Dictionary<GameData.NAVI_CHARA_TYPE, bool>
		{
			{
				GameData.NAVI_CHARA_TYPE.PHARMACY,
				false
			},
			{
				GameData.NAVI_CHARA_TYPE.MATERIAL,
				false
			},
			{
				GameData.NAVI_CHARA_TYPE.MAGIC,
				false
			},
			{
				GameData.NAVI_CHARA_TYPE.TRAIN,
				false
			},
			{
				GameData.NAVI_CHARA_TYPE.EVO,
				false
			},
			{
				GameData.NAVI_CHARA_TYPE.ADDON,
				false
			},
			{
				GameData.NAVI_CHARA_TYPE.MISSION_LIST,
				false
			},
			{
				GameData.NAVI_CHARA_TYPE.MISSION_CLEAR,
				false
			},
			{
				GameData.NAVI_CHARA_TYPE.SHOP,
				false
			},
			{
				GameData.NAVI_CHARA_TYPE.RARE_STONE,
				false
			},
			{
				GameData.NAVI_CHARA_TYPE.EVENT1,
				false
			},
			{
				GameData.NAVI_CHARA_TYPE.EVENT2,
				false
			},
			{
				GameData.NAVI_CHARA_TYPE.CP_PURCHASE,
				false
			}
		};
	}

	protected override void UnLateInit()
	{
	}

	/// <summary>
	/// Position is a linear blend of the endpoints. For example, an ease value of 0.5 from y -680
	/// to y 178 gives y = -680 + 858 * 0.5 = -251. Exact values 1 and 0 mark arrival at the shown
	/// and hidden ends.
	/// </summary>
	private void Update()
	{
		UpdateVoice();
		SetBeginAnim();
		if (mPosEv.Step())
		{
			float num = mPosEv.Get();
			nowPos = sPos + (ePos - sPos) * mPosEv.Get();
			base.transform.localPosition = nowPos;
			if (num == 1f)
			{
				EventSetVoiceOpen();
			}
			else if (num == 0f)
			{
				base.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Activates the object and loads data, but the panel stays hidden until SetBeginAnim sees the
	/// texture ready.
	/// </summary>
	public void SetBegin(GameData.NAVI_CHARA_TYPE _type)
	{
		SecureInit();
		mMachineState = MachineState.Activating;
		m_type = _type;
		base.gameObject.SetActive(true);
		SetData();
		Dorbetor.Log.i("Chara SetBegin");
	}

	/// <summary>
	/// Polled every frame, but acts only once per showing because it moves the state from
	/// Activating to Activated. It then starts the rise to the table position, using 0.4 as the To
	/// call's duration argument.
	/// </summary>
	private void SetBeginAnim()
	{
		if (mMachineState == MachineState.Activating && m_texCallBack != null && m_texCallBack.IsReady)
		{
			mMachineState = MachineState.Activated;
			m_texChara.color = new Color(1f, 1f, 1f, 1f);
			m_texChara.gameObject.SetActive(true);
			Vector3 charaPos = CHARA_TR_TBL[m_type].charaPos;
			sPos = new Vector3(charaPos.x, mHiddenYPos, 0f);
			ePos = new Vector3(charaPos.x, charaPos.y, 0f);
			mPosEv.To(1f, 0.4f);
			SetVoice();
			Dorbetor.Log.i("Chara SetBeginAnim");
		}
	}

	/// <summary>
	/// While still Activating the panel never rose, so it is hidden instantly. In any other state
	/// it eases down, and Update deactivates it when the value reaches 0.
	/// </summary>
	public void SetEnd()
	{
		if (mMachineState == MachineState.Activating)
		{
			if (m_texCallBack != null)
			{
				m_texCallBack.stop = true;
			}
			mMachineState = MachineState.Deactivating;
			m_balloonAnim.gameObject.SetActive(false);
			base.gameObject.SetActive(false);
			m_IsPlayApperVoiceList[m_type] = false;
		}
		else
		{
			if (m_texCallBack != null)
			{
				m_texCallBack.stop = true;
			}
			mMachineState = MachineState.Deactivating;
			SetEndAnim();
		}
	}

	private void SetEndAnim()
	{
		mPosEv.To(0f, 0.4f);
		m_balloonAnim.gameObject.SetActive(false);
		m_IsPlayApperVoiceList[m_type] = false;
	}

	public void EventSetVoiceOpen()
	{
		if (m_voiceList != null && m_voiceList.Count != 0)
		{
			m_balloonAnim.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// If UserStatus has no entry for the type, this returns before any load starts. For a new
	/// load, the previous texture callback is stopped first. Balloon sizing example for TRAIN:
	/// frame width 230 gives label width 200 and label x = 7 - 100 = -93. The collider width
	/// follows the frame width.
	/// </summary>
	private void SetData()
	{
		if (!Singleton<UserStatus>.GetInstance().gameNaviCharas.ContainsKey(m_type))
		{
			Dorbetor.Log.e("NaviChara type is not setting.");
			return;
		}
		if (m_texCallBack != null)
		{
			m_texCallBack.stop = true;
		}
		m_texCallBack = new TextureAssetCallBack(ref m_texChara, string.Empty, "Menu/" + Singleton<UserStatus>.GetInstance().gameNaviCharas[m_type].fileChara + ".png");
		SetMessage();
		if (!m_IsPlayApperVoiceList[m_type])
		{
			PlayVoice();
			m_IsPlayApperVoiceList[m_type] = true;
		}
		m_balloonAnim.gameObject.transform.localPosition = CHARA_TR_TBL[m_type].voicePos;
		m_ballonFrame.width = CHARA_TR_TBL[m_type].ballonW;
		m_voiceText.width = m_ballonFrame.width - 30;
		m_voiceText.transform.localPosition = new Vector3(7f - m_voiceText.width / 2f, 16f + m_voiceText.height / 2f, 0f);
		BoxCollider component = m_balloonAnim.transform.GetComponent<BoxCollider>();
		Vector3 size = component.size;
		size.x = m_ballonFrame.width;
		component.size = size;
	}

	/// <summary>
	/// Message ids are 1-based. If the stored entry is null, the previous list is kept.
	/// </summary>
	private void SetMessage()
	{
		if (Singleton<UserStatus>.GetInstance().gameNaviCharas[m_type] != null)
		{
			m_voiceList = new List<VoiceText>();
			int count = Singleton<UserStatus>.GetInstance().gameNaviCharas[m_type].messages.Count;
			for (int i = 0; i < count; i++)
			{
				VoiceText voiceText = new VoiceText();
				voiceText.id = i + 1;
				voiceText.text = Singleton<UserStatus>.GetInstance().gameNaviCharas[m_type].messages[i].message;
				voiceText.fileVoice = Singleton<UserStatus>.GetInstance().gameNaviCharas[m_type].messages[i].fileVoice;
				m_voiceList.Add(voiceText);
			}
			m_voiceTime = 0f;
			m_voiceId = UnityEngine.Random.Range(0, m_voiceList.Count);
		}
	}

	/// <summary>
	/// A null list blanks the label, while an empty list leaves the label unchanged.
	/// </summary>
	private void UpdateVoice()
	{
		if (m_voiceList == null)
		{
			m_voiceText.text = string.Empty;
		}
		else if (m_voiceList.Count != 0 && m_voiceTime < Time.time)
		{
			SetVoice();
		}
	}

	/// <summary>
	/// Increments before reading, so the index wraps. For example, with 3 messages and id 2, the
	/// next id becomes 0. The balloon animation restarts only when there is more than one message
	/// to cycle through.
	/// </summary>
	public void SetVoice()
	{
		m_voiceId++;
		if (m_voiceId >= m_voiceList.Count)
		{
			m_voiceId = 0;
		}
		m_voiceText.text = Utility.ConvMesString(m_voiceList[m_voiceId].text);
		m_voiceTime = Time.time + Singleton<UserStatus>.GetInstance().gameNaviCharas[m_type].voiceTime;
		if (m_voiceList.Count > 1)
		{
			m_balloonAnim.Stop();
			m_balloonAnim.Play(ANIM_BALLOON_NAME);
		}
	}

	/// <summary>
	/// Plays the voice for the current index; in SetData that is the random index from SetMessage,
	/// before any SetVoice increment. The index is wrapped to 0 if it is out of range, and entries
	/// with no voice file stay silent.
	/// </summary>
	public void PlayVoice()
	{
		if (m_voiceList != null && m_voiceList.Count != 0)
		{
			if (m_voiceList.Count <= m_voiceId)
			{
				m_voiceId = 0;
			}
			if (!string.IsNullOrEmpty(m_voiceList[m_voiceId].fileVoice))
			{
				SoundManager.GetInstance().PlayAb(m_type.ToString(), SoundManager.VOL_VOICE, m_voiceList[m_voiceId].fileVoice, false, SoundManager.PlayMode.Normal);
			}
		}
	}

	public bool isReady()
	{
		return mMachineState == MachineState.Activated;
	}

	public class VoiceText
	{
		public int id;

		public string text;

		public string fileVoice;

		public VoiceText()
		{
			id = 0;
			text = string.Empty;
			fileVoice = null;
		}
	}

	private class CharaTr
	{
		public Vector3 charaPos;

		public Vector3 voicePos;

		public int ballonW;

		/// <summary>
		/// Omitted arguments fall back to the common layout: character at (-294, -112), balloon at
		/// (0, 255), width 290.
		/// </summary>
		public CharaTr(Vector3? _charaPos = null, Vector3? _voicePos = null, int _ballonW = 290)
		{
			charaPos = _charaPos.HasValue ? _charaPos.Value : new Vector3(-294f, -112f, 0f);
			voicePos = _voicePos.HasValue ? _voicePos.Value : new Vector3(0f, 255f, 0f);
			ballonW = _ballonW;
		}
	}
}
