/*
 * Plays enemy attack and spawn sounds by name through AudioSourcesManager. changeAttackClip
 * replaces the clip on the attack source, so later playAttack calls use the new clip.
 */
using UnityEngine;

public class EnemySound : MonoBehaviour {
	public AudioSourcesManager m_audio;

	void Start(){
	}

	public void changeAttackClip(AudioClip _clip){
		m_audio.Get ("act_enemy_atk01").clip = _clip;
	}	

	public void playAttack () {

		m_audio.Play("act_enemy_atk01");
	}

	public void playSpawn () {
		m_audio.Play ("act_enemy_spawn01");
	}

	void Update () {
	}

}
