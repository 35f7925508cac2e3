/*
 * Drives a navigator fairy that slides in from an off-screen x of -700 to its resting position,
 * shows speech-balloon messages one after another on a timer, and plays random voice clips. The
 * resting position is taken from the transform the first time it is needed. The messages come from
 * the navi character data in UserStatus through the type setter, or are given directly through
 * voiceList. Touching the fairy speeds up its body animation for a short reaction.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuFairy : MenuBase
{
	public MenuCharaBalloon m_balloon;

	private TweenPosition m_anim;
    private Vector3 m_basePos = Vector3.zero;
    private readonly string[] VOICE_CLICK_TBL = new string[] {
        "voice_tamahana_happy_01",
        "voice_tamahana_happy_02",
        "voice_tamahana_happy_03",
        "voice_tamahana_question_01",
        "voice_tamahana_question_02",
        "voice_tamahana_question_03",
        "voice_tamahana_question_04",
        "voice_tamahana_question_05",
        "voice_tamahana_surprise_01",
        "voice_tamahana_surprise_02",
        "voice_tamahana_surprise_03",
    };
    private readonly string[] VOICE_APPER_TBL = new string[] {
        "voice_tamahana_happy_01",
        "voice_tamahana_happy_02",
        "voice_tamahana_surprise_01",
        "voice_tamahana_surprise_02",
        "voice_tamahana_question_01",
    };
    /// <summary>
    /// Local x used as the hidden position for both the slide-in and slide-out tweens.
    /// </summary>
    private readonly float CLOSE_POS_X = -700.0f;

    /// <summary>
    /// Body animation frame rates: the normal rate, and the faster rate used during a touch
    /// reaction that lasts REACTION_TIME seconds.
    /// </summary>
    private readonly int ANIM_SP_NORM = 7;
    private readonly int ANIM_SP_HIGH = 30;
    private readonly float REACTION_TIME = 1.0f;

	private int m_mesCt;
	private float m_mesTime;
	private bool m_isBegin;

	private List<string> m_voiceList;

	[System.NonSerialized]
	private GameData.NAVI_CHARA_TYPE m_type;

	private UISpriteAnimation m_bodyAnim;

	private float m_reactionTime;

    public GameData.NAVI_CHARA_TYPE type
    {
        get
        {
			return m_type;
        }
		set {
			m_type = value;

			// メッセージ更新.
			SetMessage();
		}
    }

	public List<string> voiceList {
		set {
			m_voiceList = value;

			// A zero timer makes the next Update show a balloon at once.
			m_mesTime = 0;
		}
	}

	// ==============================================
	private void Awake(){
		if (m_basePos == Vector3.zero) {
	        m_basePos = this.transform.localPosition;
		}

		m_bodyAnim = transform.SafeFind("MenuFairyAnim/chara/body").GetSafeComponent<UISpriteAnimation>();
	}

    public void OnHidePosition()
    {
		if (m_basePos == Vector3.zero) {
			m_basePos = this.transform.localPosition;
		}

		// Moves the fairy off-screen at once, changing only x; the base position is captured first
		// so that ToBeginPos can restore it.
		Vector3 pos = this.transform.localPosition;
        pos.x = this.CLOSE_POS_X;
        this.transform.localPosition = pos;
    }

    public void ToBeginPos()
    {
        this.transform.localPosition = m_basePos;
    }
	// ==============================================
	private void Start () {
		InitReaction();
	}
	
	// ==============================================
	private void OnEnable () {
		InitReaction();
	}

	// ==============================================
	private void Update () {
		if (m_voiceList == null) {
			return;
		}

		UpdateReaction();

		// Counts down the display interval; once it reaches zero or below, SetBalloon shows the
		// next message and restarts the timer.
		if (0 < m_mesTime) {
			m_mesTime -= Time.deltaTime;
		} else {
			SetBalloon();
		}
	}
	
	// ==============================================
	//SetBegin
	public void SetBegin( bool _isPlay = true ) {
		// Ignored while the fairy is already shown, so repeated calls don't restart the tween or
		// replay a voice.
		if(m_isBegin){
			return;
		}

		if (m_basePos == Vector3.zero) {
			m_basePos = this.transform.localPosition;
		}
		
		Vector3 pos = this.transform.localPosition;
		pos.x = this.CLOSE_POS_X;

        this.gameObject.SetActive(true);
		// Slides from the closed x, keeping the current y and z, to the base position over 0.3 s.
		SetTweenPosition( this.gameObject, ref m_anim, pos, m_basePos, 0.3f, UITweener.Method.EaseIn );
		// voice
		if (_isPlay) {
			// fairy.
			PlayApperVoice();
		}

		m_isBegin = true;
	}

	// プレハブからの生成時.
	public void PlayApperVoice(){
		int rand = Random.Range(0, VOICE_APPER_TBL.Length);
		SoundManager.GetInstance().PlayAb("Tama", SoundManager.VOL_VOICE, VOICE_APPER_TBL[rand]);
	}

	// ==============================================
	//SetEnd (Finished action)
	public void SetEnd() {
		// Only a shown fairy can close; m_isBegin is cleared at once, so a second SetEnd is
		// ignored.
		if(!m_isBegin) {
			return;
		}
		m_isBegin = false;

		Vector3 toPos = this.transform.localPosition;
		toPos.x = this.CLOSE_POS_X;

		// Slides back to the closed x; when the tween finishes, EventSetEnd removes the tween
		// component and deactivates the object, which is what isEnd reports.
		SetTweenPosition( this.gameObject, ref m_anim, this.m_basePos, toPos, 0.3f, UITweener.Method.EaseIn );

        // 非表示処理.
        EventDelegate.Add(m_anim.onFinished, EventSetEnd);
	}

    public bool isEnd
    {
        get {
            return (!this.gameObject.activeSelf);
        }
    }

    public void EventSetEnd()
    {
        Object.Destroy(m_anim);
        this.gameObject.SetActive(false);
    }

	// タッチしたとき.
	public void TouchFairy() {
		SoundManager sndMgr = SoundManager.GetInstance();
		// Touches are ignored until the sound manager reports ready, so no reaction plays without
		// its voice.
		if (sndMgr.isReady) {
			int rand = Random.Range(0, this.VOICE_CLICK_TBL.Length);
			sndMgr.PlayAb("Tama", SoundManager.VOL_VOICE, this.VOICE_CLICK_TBL[rand]);

			// タッチ時は反応見せる.
			SetReaction();

			Dorbetor.Log.i("Touch Fairy: "+rand);
		}
	}
	
	// ==============================================
	public void SetBalloon() {
		// Awakeが終わっていなければ何もしない
		if (m_voiceList == null) {
			return;
		}

        if (Singleton<UserStatus>.GetInstance().gameNaviCharas.ContainsKey(this.m_type))
        {
            // The interval comes from the character's voiceTime, falling back to 7 seconds when
            // the current type has no entry.
            this.m_mesTime = Singleton<UserStatus>.GetInstance().gameNaviCharas[this.m_type].voiceTime;
        }
        else
        {
            this.m_mesTime = 7.0f;
        }

		// The counter advances before it is used and wraps at the list size: with three messages
		// and m_mesCt at 0, the shown indices run 1, 2, 0, 1.
		m_mesCt++; 
		
		if (m_voiceList.Count <= m_mesCt) {
			m_mesCt = 0;
		}

		// \n : 改行処理.
		m_balloon.SetVoice(Utility.ConvMesString( m_voiceList[m_mesCt], false ));
		
	}
	
	// GameDataのメッセージをセットする.
	private void SetMessage() {
		m_voiceList = new List<string>();
	
		// Copies every message text of the current type's entry, then zeroes the timer so the new
		// list shows at the next Update.
		int max = Singleton<UserStatus>.GetInstance().gameNaviCharas[m_type].messages.Count;
		for( int i = 0; i < max; i++){
			string message = Singleton<UserStatus>.GetInstance().gameNaviCharas[m_type].messages[i].message;
			m_voiceList.Add(message);
		}
		m_mesTime = 0;
	}

	// ==============================================
	private void UpdateReaction() {
		if(0 < m_reactionTime) {
			m_reactionTime -= Time.deltaTime;
			// 終了.
			if(m_reactionTime <= 0) {
				m_bodyAnim.framesPerSecond = this.ANIM_SP_NORM;
				m_reactionTime = 0;
			}
		}
	}

	// 反応を見せるセット.
	private void SetReaction() {
		m_bodyAnim.framesPerSecond = this.ANIM_SP_HIGH;
		m_reactionTime = this.REACTION_TIME;
	}

	// 反応のみ初期化.
	private void InitReaction() {
		// 通常速度.
		m_bodyAnim.framesPerSecond = this.ANIM_SP_NORM;
		m_reactionTime = 0;
	}

}
