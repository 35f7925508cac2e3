using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class SceneTable
{
	// The result screen: ResultPanel's panels (ResultController.Awake finds them by name), each panel's inspector references as
	// blank children named after its fields, the controller's effect root, the connecting indicator and the common window
	// under the UI root's camera. (The multiplayer status panel, ResultStatusMainMulti, is made when the controller asks for it.)
	static partial void Result(GameObject[] roots)
	{
		GameObject panel = Array.Find(roots, r => r.name == "ResultPanel");
		GameObject ctrl = Array.Find(roots, r => r.name == "ResultController");
		Dictionary<Type, Component> shared = new Dictionary<Type, Component>();
		foreach (Component c in new Component[] { Child(panel, "ResultBg").GetComponent<ResultBg>(), Child(panel, "ResultStatusMain").GetComponent<ResultStatusMain>(),
			Child(panel, "ResultRewardMain").GetComponent<ResultRewardMain>(),
			Child(panel, "ResultSubQuestReveal").GetComponent<ResultSubQuestReveal>(), Child(panel, "ResultRequestFriendship").GetComponent<ResultRequestFriendship>(),
			ctrl.GetComponent<ResultController>() })
			WireFields(c, c.gameObject, shared, 0);
		// the status sections' show animations (their clip lengths time each section) and their numbers' pop-up clips
		ResultStatusMain st = panel.transform.Find("ResultStatusMain").GetComponent<ResultStatusMain>();
		foreach (Transform t in new[] { st.m_timeBonusTran, st.m_gainedExpTran, st.m_gainedFloraTran, st.m_timeBonusTran.Find("UpNum"), st.m_gainedExpTran.Find("PlayerLevel/UpNum") })
			t.GetComponent<Animation>().clip = new AnimationClip { name = t.name + "_show", length = 0.5f };
		GameObject ui = Array.Find(roots, r => r.name == "UI Root (2D)");
		Child(ui, "Camera/SystemPanel/Indicator/IndConnect");
		AddCommonWindowUnder(Child(ui, "Camera"));
	}
}
