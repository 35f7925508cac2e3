/*
 * Plays one player's sound effects and voices through the shared ActionSoundPlayer, and paces
 * footstep sounds from how fast the player moves. Play looks up each ID in the per-instance id
 * table, and it drops the sound when the stage stored here differs from ActionMain's current
 * stage. Footsteps sound only while update is called repeatedly.
 */
using UnityEngine;
using Dorbetor;

namespace ARPG.Action {
public class PlayerSE {
	private	ActionSoundPlayer sp;

	/// <summary>
	/// Longest gap in seconds between footstep checks. It is used while standing still and also
	/// caps the speed-based interval.
	/// </summary>
	private const float max_t = 0.5f;

	//SE ID
	public enum ID {
		Walk = 0,			//歩行音
		Attack,				//通常攻撃
		AttackMax,			//通常攻撃 MAXヒット
		Hit,				//ブロック時ヒット音
		Guard,				//ブロック
		Damaged,			//ダメージ
		Item,				//アイテム
		Soul,				//ソウル使用
		DamageFloor,		//ダメージ床仕様
		Escape,				//回避
		SoulMax,			//ソウル使用 連打MAX
		Hammer,				//槌振り降ろし
		HammerMax,			//槌 MAXヒット
	}

	//SE ID
	private	int[]	id = new int[]{
		60, 44, 45, 0, 14,
		2, 31, 43, 1,
		119, 95, 172, 173
	};

	//voice ID
	public enum VoiceID {
		Start,				//開始
		Sp,					//スペシャル攻撃
	}

	private ActionPlayer player;
	private ActionMain main;
	private string key;

	private string[] voice;
	private int stage;

	private float timer;

	public PlayerSE(ActionPlayer pl, int weapon_id, int weapon_type, ActionMain am) {
		player = pl;
		main = am;
		stage = main.getStage();
		key = pl.getUserId();

		sp = ActionSoundPlayer.get();

		voice = new string[]{
			string.Format("voice_dungeon_{0}", weapon_id),
			string.Format("voice_sp_{0}", weapon_id),
		};

		// Replaces the Hit entry according to weapon_type, so weapon_type must be 0 to 3. The
		// table belongs to this instance, so other players keep their own Hit sound.
		int[]	a = new int[]{0, 25, 17, 26};
		id[(int)ID.Hit] = a[weapon_type];
	}

	~PlayerSE()
	{
		Log.d("PlayerSE destructed.");
	}

	public void setStage(int stg) {
		stage = stg;
	}
		
	public void Play(ID i, float delay = 0, float vol = 1){
		//別のステージだったら鳴らさない
		if(stage != main.getStage())
		{
			return;
		}

		sp.Play(id[(int)i], delay, vol);
	}

	public void PlayVoice(VoiceID i)
		{ sp.PlayVoice(voice[(int)i], key); }

	public static void PlayActionVoice(string name, int rnd_num, int per)
	{
		if ((Random.value * per * 0.01f) > 1.0f)
			return;

		// Random.Range on ints excludes its upper bound, so rnd runs from 1 to rnd_num - 1 and is
		// appended after a fixed "0".
		int	rnd = Random.Range(1, rnd_num);
		string	g = Singleton<UserStatus>.GetInstance().playerActor.gender == PlayerData.Actor.GENDER.MALE ? "male" : "female";
		SoundManager.GetInstance().PlayAb(SoundManager.KEY_VOICE, SoundManager.VOL_VOICE, "voice_action_"+g+"_"+name+"_0"+rnd , false, SoundManager.PlayMode.Force);
	}

	public void update() {
		if (ActionMain.Time_realtimeSinceStartup > timer)
		{
			float	span = max_t;
			float	spd = player.getMoveVector().magnitude;
			//指定値をこえて移動してないと音を出さない
			if(spd > 0.03f)
			{
				Play(ID.Walk,0, 0.35f);
				// Faster movement gives a shorter gap. A speed of 0.2 gives 0.04 / 0.2 = 0.2 s,
				// while 0.05 gives 0.8 s, which is cut to max_t.
				span = 0.04f / spd;
				if (span > max_t)
					span = max_t;
			}
			
			timer = ActionMain.Time_realtimeSinceStartup + span;
		}
	}
}
}
