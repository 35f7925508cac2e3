/*
 * Scales an AudioSource's volume once on Awake by the SoundManager volume for VolumeKey. It can
 * register the source with the manager and play it on Start or OnEnable.
 */
using UnityEngine;
// オーディオソースと紐づける
public class SoundControlAudioSource : MonoBehaviour {
	
	public AudioSource target;
	public string 	VolumeKey;		//ボリュームkey
	public bool 	AddSoundManager;	//マネージャに依存するかどうか
	public bool PlayOnStart;
	public bool PlayOnEnable;

	void Awake(){
	
		
		if(target == null)
		{
			target = gameObject.GetComponent<AudioSource>();
		}
		
		
		// 微妙だけどボリューム調整のみ
		float volume = SoundManager.GetInstance().GetVolume(VolumeKey);
		// For example, 0.5 × 0.8 gives 0.4. Any result of 0.01 or below is muted instead.
		target.volume *= volume;
		
		if(target.volume > 0.01f){
			target.mute = false;
		}else{
			target.mute = true;
		}
		// マネージャからのコントロールを受け取る
		if(AddSoundManager == true){
			SoundManager.GetInstance().AddAudioSource(this);
		}
	}
	void OnDestroy(){
		if(AddSoundManager == true){
			SoundManager.GetInstance().DelAudioSource(this);

		}
	}

	void Start(){
		if(this.PlayOnStart == true)
			this.target.Play ();
	}
	void OnEnable(){
		if(this.PlayOnEnable == true)
			this.target.Play ();
	}
}
