/*
 * Runs the continue dialog shown at game over. Open fills the result counts, starts a ten-second
 * countdown and picks one of two panels: the elixir panel if the player holds at least one elixir,
 * otherwise the CP panel, which checks whether CP covers the cost. The countdown coroutine ends
 * the game if no choice is made in time. Yes continues play, and hiding the object also stops the
 * countdown. No asks for confirmation first, and give-up ends the game at once.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ActionContinue : MonoBehaviour {
	public GameObject conti;	//コンティニュー本体
	public GameObject cp;		//CPでコンティニュー
	public GameObject elixir;	//エリクサー
	public GameObject btn_n;	//いいえ
	public GameObject btn_y;	//続ける
	public GameObject btn_cp;	//CP使用
	public GameObject btn_gu;	//Cp不足

	public UILabel label_msg;
	public UILabel label_cp_num;
	public UILabel label_cp_text;
	public UILabel label_elx_num;
	public UILabel label_elx_text;

	public GameObject[] count;
	public GameObject[] item;
	public UISprite[] count_sp;
	UILabel[] item_num;

	private string cr = "CountDown";

	/// <summary>
	/// Caches one UILabel per item entry so Open can write counts without lookups; item_num matches
	/// item in length and order.
	/// </summary>
	void Awake() {
		int n = item.Length;
		item_num = new UILabel[n];
		for(int i=0;i<n;i++) {
			item_num[i] = item[i].GetComponent<UILabel>();
		}
	}

	/// <summary>
	/// Assumes getResult returns at least item.Length values, mapped to labels by index.
	/// </summary>
	public void Open(Action2D.Result r) {
		gameObject.SetActive(true);
		int n = item.Length;
		int[] rs = r.getResult();
		for(int i=0;i<n;i++) {
			item_num[i].text = rs[i].ToString();
		}

		// Started by name, so the method name must stay CountDown.
		StartCoroutine(cr);

		//エリクサー-----
		int idx = 0;
		//0はダメ、1以上はOK
		int elixir_num = Singleton<UserStatus>.GetInstance().StdIdNum(StdId.ITEM_ELIXIR);
		bool flagItem = (elixir_num > idx);

		elixir.SetActive(flagItem);
		// Exactly one panel shows: with 1 elixir the elixir panel appears, with 0 the CP panel
		// does.
		cp.SetActive(!flagItem);

		//CP-------
		bool fl = true;
		if(flagItem){
			string txtItem = Singleton<TextResourceManager>.GetInstance().GetText(	//エリクサー使用メッセージ
				                 "ActContinueElixirTitle", false);
			label_elx_text.text = txtItem;
			label_elx_num.text = elixir_num.ToString();
		}else{
			int cp_num = Singleton<UserStatus>.GetInstance().StdIdNum(StdId.CP);
			int elixir_cp = Singleton<UserStatus>.GetInstance().playerHomePub.elixirCp; //Home情報から必要Cp取得
			// Example: 50 CP against a cost of 30 shows the yes and no buttons; 20 CP shows only
			// the give-up button. With an elixir, fl stays true.
			fl = (cp_num >= elixir_cp);
			btn_n.SetActive(fl);
			btn_y.SetActive(fl);
			btn_gu.SetActive(!fl);

			string txt = Singleton<TextResourceManager>.GetInstance().GetText(	//CP使用メッセージ
				"ActContinueCpTitle", false);
			txt = txt.Replace("[cost]", elixir_cp.ToString());
			label_cp_text.text = txt;
			label_cp_num.text = cp_num.ToString();
		}

		string msg = fl ? "ActContinueMsg" : "ActContinueMsgNoCp";
		label_msg.text = Singleton<TextResourceManager>.GetInstance().GetText(msg, true);
	}

	public void Close() {
		gameObject.SetActive(false);
	}

	string spriteName(int n) {
		return string.Format("Continue_Count_{0}",n);
	}

	IEnumerator CountDown() {
		// Counts 10 down to 0, giving eleven one-second steps.
		int n = 10;
		while(n >= 0) {
			// Only 10 needs the tens digit, shown as sprites 1 and 0.
			bool flg = (n > 9);
			count[1].SetActive(flg);
			if(flg) {
				count_sp[1].spriteName = spriteName((n / 10) % 10);
			}
			count_sp[0].spriteName = spriteName(n % 10);

			// Real time is used, so the countdown keeps running even if the time scale is changed.
			float t = Time.realtimeSinceStartup + 1f;
			while(Time.realtimeSinceStartup < t) yield return 0;

			n--;
			// The tick sound plays after each step except the last, when n becomes -1.
			if(n >= 0) {
				SoundManager.GetInstance().PlayOneShot("Sound/SeSystem/sys_count01");
			}
		}
		MonoSingleton<CommonWindow>.GetInstance().Close();
		Action2D.get().game_over();
	}
	
	void ButtonDown(Action2D.Button b) {
	}
	void ButtonUp(Action2D.Button b) {
	}

//コンティニュー
	public void OnClickYes() {
		ActionMain.getInstance().Continue(true);	//コンティニュー
		// Deactivating the object stops the running countdown coroutine.
		gameObject.SetActive(false);
		SoundManager.GetInstance().PlayOneShot("Sound/SeSystem/sys_touch_yes01");
	}

//やめる
	public void OnClickNo(){
		MonoSingleton<CommonWindow>.GetInstance().Open("DungeonContinueExit",
		() => {
			Action2D.get().game_over();
		},
		() => {
			SoundManager.GetInstance().PlayOneShot("Sound/SeSystem/sys_touch_no01");
		});
		SoundManager.GetInstance().PlayOneShot("Sound/SeSystem/sys_touch01");
	}

	public void OnClickGiveUp() {
		Action2D.get().game_over();
	}
}
