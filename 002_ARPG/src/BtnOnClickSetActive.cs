/*
 * On click, calls KeyboardGamepad.EnablingColliders with false and a time 0.1 s ahead, then
 * activates every object in m_SetActiveObjects and deactivates every object in
 * m_SetDeactiveObjects.
 */
using UnityEngine;

[AddComponentMenu( DorbetorCommonPath.ComponentMenuPath + "/" + "BtnOnClickSetActive" )]
public class BtnOnClickSetActive : MonoBehaviour {

	//--------------------------------------------------------------------
	/// <summary>
	/// Window 付属の各パーツ
	/// </summary>
	//--------------------------------------------------------------------

	public GameObject[] m_SetActiveObjects;
	public GameObject[] m_SetDeactiveObjects;

	//--------------------------------------------------------------------
	/// <summary>Unity.onClicKからメッセージ飛ばしたイベントを管理する</summary>
	//--------------------------------------------------------------------
	public void OnClick() {
		KeyboardGamepad.EnablingColliders( false, Time.time + 0.1f );
		foreach (var go in m_SetActiveObjects) {
			go.SetActive(true);
		}
		// Deactivation runs second, so an object listed in both arrays ends up inactive.
		foreach (var go in m_SetDeactiveObjects) {
			go.SetActive(false);
		}
	}//OnClick
}
