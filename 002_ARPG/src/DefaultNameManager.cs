/*
 * Stores the male and female default name arrays from server data in static fields. The getters
 * return those arrays, or null until initData runs.
 */
using UnityEngine;

internal class DefaultNameManager {
	private static string[] mMale = null;
	private static string[] mFemale = null;
	
	public DefaultNameManager() { }
	
	public static void initData(SSvDefaultName src) {
		mMale = src.male;
		mFemale = src.female;
	}
	
	public static string[] getMaleNameTable () {
		return mMale;
	}
	
	public static string[] getFemaleNameTable () {
		return mFemale;
	}
}
