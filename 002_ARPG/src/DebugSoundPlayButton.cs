/*
 * Debug sound-player list button: createButton sets its sound category, volume key and label text,
 * and isActiveCheck shows or hides it by its on-screen height as the list scrolls. A click stops
 * every channel and then plays this button's sound by category. For the effect category, it loads
 * an asset bundle and instantiates the result. The one effect instance is kept in a static field,
 * so all buttons share it.
 */
using UnityEngine;

public class DebugSoundPlayButton : Base {

	// ロード用サウンドプレハブ
	private static GameObject m_goEff = null;

	public UISprite m_uiSprite;
	public UILabel  m_uiLabel;

	// サウンドプレハブ
	private string m_soundKey;
	/// <summary>
	/// Set in createButton from the sound key: VOL_SE for SE, VOL_VOICE for voice, otherwise
	/// VOL_BGM.
	/// </summary>
	private string m_soundVol;
	private string m_soundName;

	/// <summary>
	/// Starts true and is flipped only in enableSprite/disableSprite, so SetActive is called only
	/// when the state actually changes.
	/// </summary>
	private bool   mIsEnable = true;		// 表示中

	void Awake() {
		Dorbetor.Log.level(Dorbetor.Log.LEVEL.VERBOSE);
	}

	void Start() {

	}
	
	void Update() {
	}

	/// <summary>
	/// Any key outside the four handled categories only stops sounds and plays nothing.
	/// StopAllSounds runs first so a click never layers two previews.
	/// </summary>
	void OnClick() {

		Dorbetor.Log.d("sound name = " + m_soundName);

		// サウンド全部止める
		StopAllSounds();

		// サウンド種類別処理
		if (m_soundKey.CompareTo(SoundManager.KEY_SE) == 0) {
			Dorbetor.Log.d("PLAY SE");
			// SE passes the fixed SE key and SE volume rather than the stored fields.
			SoundManager.GetInstance().Play(SoundManager.KEY_SE, SoundManager.VOL_SE,
			                                m_soundName, 1, 1, false, SoundManager.PlayMode.Normal, 0);
		}
		else if (m_soundKey.CompareTo(SoundManager.KEY_VOICE) == 0) {
			Dorbetor.Log.d("PLAY VOICE");
			SoundManager.GetInstance().PlayAb(m_soundKey, m_soundVol, m_soundName,
			                                  true, SoundManager.PlayMode.Normal);
		}
		else if (m_soundKey.CompareTo(SoundManager.KEY_BGM) == 0) {
			Dorbetor.Log.d("PLAY BGN");
			SoundManager.GetInstance().PlayAb(m_soundKey, m_soundVol, m_soundName,
			                                  true, SoundManager.PlayMode.Normal);
		}
		else if (m_soundKey.CompareTo(DebugSoundPlayerController.KEY_EFF_BGM) == 0) {
			Dorbetor.Log.d("PLAY ETC");
			// The sound name is used as the bundle name; effAbCallBack instantiates the loaded
			// object once it arrives.
			AssetbundleLoader2.getInstance().Load(m_soundName, effAbCallBack);
		}
	}

	/// <summary>
	/// スプライト表示.
	/// </summary>
	private void enableSprite() {
		if (mIsEnable == false) {
			this.gameObject.SetActive(true);
			mIsEnable = true;
		}
	}

	/// <summary>
	/// スプライト非表示.
	/// </summary>
	public void disableSprite() {
		if (mIsEnable == true) {
			this.gameObject.SetActive(false);
			mIsEnable = false;
		}
	}

	/// <summary>
	/// 画面位置から、ボタンをアクティブにするか考える
	/// </summary>
	/// <param name="root_y">Root_y.</param>
	/// <param name="i">The index.</param>
	public void isActiveCheck(float root_y, int i) {

		// ボタンの位置計算 root y位置のみ外部から補正を行わせるように.
		float l_buttonYPos = root_y + this.transform.localPosition.y;
		// Both limits count as visible. For example, root_y -300 with local y 750 gives 450, so
		// the button is hidden; a sum of exactly 400 keeps it shown.
		if (l_buttonYPos > 400f || l_buttonYPos < -400f) {
			disableSprite();
		} else {
			enableSprite();
		}
	}

	public void createButton(string soundKey, float y, string soundName) {
		// Marks the button as shown without calling SetActive, so the next isActiveCheck only
		// toggles it if it falls outside the window.
		this.mIsEnable = true;

		m_soundKey = soundKey;
		m_soundVol = SoundManager.VOL_BGM;
		if (soundKey == SoundManager.KEY_SE) {
			m_soundVol = SoundManager.VOL_SE;
		}
		else if (soundKey == SoundManager.KEY_VOICE) {
			m_soundVol = SoundManager.VOL_VOICE;
		}

		m_soundName = soundName;

		// 表示用  "/"でたち切れない場合は全部
		int l_count = soundName.LastIndexOf ("/");
		if (l_count >= 0) {
			// Shows only the text after the last slash: "bgm/field/town01" gives "town01". A name
			// with no slash is shown whole.
			m_uiLabel.text = soundName.Substring("/".Length + l_count);
		} else {
			m_uiLabel.text = soundName;
		}
	}

	/// <summary>
	/// Because m_goEff is static, loading a new effect from any button replaces the instance
	/// created by any other.
	/// </summary>
	public void effAbCallBack(UnityEngine.Object _obj) {

		// 既​に Instantiateしている場合は削除
		if (m_goEff != null) {
			Destroy (m_goEff);
			m_goEff = null;
		}

		m_goEff = Instantiate ((GameObject)_obj) as GameObject;
	}

	/// <summary>
	/// Stops the BGM, SE, voice and "ENV" channels, then destroys the shared effect instance, if
	/// there is one.
	/// </summary>
	public void StopAllSounds() {

		// サウンドをすべて停止
		SoundManager.GetInstance ().Stop (SoundManager.KEY_BGM);
		SoundManager.GetInstance ().Stop (SoundManager.KEY_SE);
		SoundManager.GetInstance ().Stop (SoundManager.KEY_VOICE);
		SoundManager.GetInstance ().Stop ("ENV");

		if (m_goEff != null) {
			Destroy (m_goEff);
			m_goEff = null;
		}
	}

	public void SceneEnd() {
		Dorbetor.Scene.LoadLevel("Boot", false);
	}
}
