/*
 * Turns an NGUI slider's 0..1 value into an integer between Min and Max and shows it in a label.
 */
using UnityEngine;

public class SliderIntValue : MonoBehaviour
{
	public int Max = 100;
	public int Min;
	public UILabel label;
	public bool MinTextRed;

	//	 外部参照用フリー変数
	[HideInInspector]
	public int Value;		// 現在の値
	[HideInInspector]
	public float SliderValue;	// 現在のスライダー値

	// Use this for initialization
	void Awake ()
	{
	}
	
	// スライダーが動いた際の値更新
	public void OnSliderChange()
	{
		SliderValue = UIProgressBar.current.value;
		// Truncates rather than rounds: Min 10, Max 100 and a slider value of 0.55 give
		// 10+(int)49.5 = 59.
		Value = Min + (int)((Max - Min) * SliderValue);

		if ( Value < Min )
			Value = Min;

		if ( Value > Max )
			Value = Max;
		
		if ( label != null )
		{
			// [FF0000] is NGUI colour markup, so the minimum shows in red.
			if ((MinTextRed)&&(Value == Min)){
				label.text = "[FF0000]"+Value.ToString();
			}
			else{
				label.text = Value.ToString();
			}
		}	
	}
}
