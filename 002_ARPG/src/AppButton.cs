/*
 * Passes NGUI clicks to the shared AppButtonManager, which decides whether the button runs. click
 * then fires the single onClick delegate and plays the optional sound effect.
 */
using UnityEngine;

public class AppButton : MonoBehaviour {
	public EventDelegate onClick;

	//アプリケーションでボタンが押された時の音 (Action結果制御前のため全体音のみ）
	public AudioClip audioClip;

	public void OnClick(){
		Dorbetor.Log.d("AppButton.OnClick");
		AppButtonManager.getInstance().click( this );
	}

	public void click(){
		if (onClick != null){
			System.Collections.Generic.List<EventDelegate> list = new System.Collections.Generic.List<EventDelegate>();
			list.Add (onClick);
			EventDelegate.Execute(list);
		}

		if( audioClip!=null ){
			SoundManager.GetInstance().PlayOneShot(SoundManager.KEY_SE, SoundManager.VOL_SE, audioClip );
		}
	}
}
