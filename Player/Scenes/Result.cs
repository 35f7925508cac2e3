using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class SceneTable
{
	// The result screen: ResultPanel's panels (ResultController.Awake finds them by name), each panel's inspector references as
	// blank children named after its fields, the controller's effect root, the connecting indicator and the common window
	// under the UI root's camera. The status panel is ResultStatusMainMulti for the dungeons with a meeting room (worlds 98 and 99).
	static partial void Result(GameObject[] roots)
	{
		GameObject panel = Array.Find(roots, r => r.name == "ResultPanel");
		GameObject ctrl = Array.Find(roots, r => r.name == "ResultController");
		Dictionary<Type, Component> shared = new Dictionary<Type, Component>();
		// the tutorial window's links to the Menu scene's panels stay empty here (made, they would start the Menu inside Result)
		foreach (Type t in new[] { typeof(MenuHomeMain), typeof(MenuFactoryItemList), typeof(MenuSelBaseCard), typeof(MenuTrainSel), typeof(MenuAddonSel) }) shared[t] = null;
		// (the two status panels start hidden: the one the run uses is shown by the controller, the other is never woken)
		foreach (Component c in new Component[] { Child(panel, "ResultBg").GetComponent<ResultBg>(), Child(panel, "ResultStatusMain", false).GetComponent<ResultStatusMain>(),
			Child(panel, "ResultStatusMainMulti", false).GetComponent<ResultStatusMain>(),
			Child(panel, "ResultRewardMain").GetComponent<ResultRewardMain>(),
			Child(panel, "ResultSubQuestReveal").GetComponent<ResultSubQuestReveal>(), Child(panel, "ResultRequestFriendship").GetComponent<ResultRequestFriendship>(),
			ctrl.GetComponent<ResultController>() })
			WireFields(c, c.gameObject, shared, 0);
		// the status sections' show animations (their clip lengths time each section) and their numbers' pop-up clips
		foreach (string status in new[] { "ResultStatusMain", "ResultStatusMainMulti" })
		{
			ResultStatusMain st = panel.transform.Find(status).GetComponent<ResultStatusMain>();
			foreach (Transform t in new[] { st.m_timeBonusTran, st.m_gainedExpTran, st.m_gainedFloraTran, st.m_timeBonusTran.Find("UpNum"), st.m_gainedExpTran.Find("PlayerLevel/UpNum") })
				t.GetComponent<Animation>().clip = new AnimationClip { name = t.name + "_show", length = 0.5f };
		}
		// the reward screen's buttons (its item frame prefab kept hidden): Open ends it, Next too, each pop-up's button closes it, the
		// locked box's buttons open it by force or with a key (or CP) and its OK closes it
		ResultRewardMain rw = panel.transform.Find("ResultRewardMain").GetComponent<ResultRewardMain>();
		rw.m_rewardItemFramePrefab.SetActive(false);
		// its bonus rates show only with a bonus
		rw.m_FloraBonusRate.SetActive(false);
		rw.m_RewardBonusRate.SetActive(false);
		Child(rw.m_rewardItemFramePrefab, "BoxIcon").AddComponent<TweenAlpha>();
		Action<GameObject, string> button = (b, method) => b.GetComponent<UIButton>().onClick.Add(new EventDelegate(rw, method));
		button(rw.OpenButton, "PressOpenButton");
		button(rw.NextButton, "PressNextButton");
		foreach (GameObject b in new[] { Child(rw.GetItemGo, "Button"), Child(rw.GetCardGo, "Button"), Child(rw.GetLockedGo, "OkButton") }) button(b, "CloseNewGetItemFrame");
		button(Child(rw.GetLockedGo, "OpenWzForceButton"), "OpenLockedWzForce");
		button(Child(rw.GetLockedGo, "UseKeyButton"), "OpenLockedWzKey");
		GameObject ui = Array.Find(roots, r => r.name == "UI Root (2D)");
		Child(ui, "Camera/SystemPanel/Indicator/IndConnect");
		AddCommonWindowUnder(Child(ui, "Camera"));
		UserStatusPanel(Child(ui, "Camera"));   // a player's profile (its character view and comment), as in the Menu
	}
}
