/*
 * Holds resource paths for the system touch, yes and no sound effects as shared static strings.
 */
using UnityEngine;

public class SoundSetting : MonoBehaviour {

	public static string SysTouch = "Sound/SeSystem/sys_touch01";
	public static string SysTouchYes = "Sound/SeSystem/sys_touch_yes01";
	public static string SysTouchNo = "Sound/SeSystem/sys_touch_no01";
}
