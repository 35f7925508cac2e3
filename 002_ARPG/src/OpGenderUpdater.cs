using UnityEngine;

/// <summary>
/// Switches one character-creation choice between its male and female look: the choice holds a
/// "Male" and a "Female" child, and only the one of the current gender (0 = male) is shown.
/// </summary>
public class OpGenderUpdater {
	private GameObject mMale;
	private GameObject mFemale;

	public OpGenderUpdater(Transform op) {
		mMale = op.Find("Male").gameObject;
		mFemale = op.Find("Female").gameObject;
		SetGender(0);
	}

	public void SetGender(int gender) {
		bool isMale = gender == 0;
		mMale.SetActive(isMale);
		mFemale.SetActive(!isMale);
	}
}
