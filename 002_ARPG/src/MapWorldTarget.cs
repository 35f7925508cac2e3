/*
 * One world icon in the list: Start loads the icon texture for world m_id, OnClick writes this id
 * into the owning list, and Update shows the icon at full colour only while its id matches the
 * list's selectedId, otherwise grey.
 */
using UnityEngine;

/// <summary>ワールド選択リストの項目クラス。</summary>
public class MapWorldTarget : MenuBase
{
	private MapWorldList m_list;
	private UITexture m_texIcon;
	private TextureAssetCallBack m_callback;
	private int m_id = 1;
	
	private int m_selectedIdHis = -1;
	// 選択IDの更新判定用

	public int id {
		get {
			return m_id;
		}
		
		set {
			m_id = value;
		}
	}

	public MapWorldList list {
		set {
			m_list = value;
		}
	}

	void OnEnable()
	{
		if(m_list) {
			// 0 forces a recolour on the next Update unless the selected id is itself 0.
			m_selectedIdHis = 0;
		}
	}

	// Use this for initialization
	void Start ()
	{
		m_texIcon = gameObject.GetComponent<UITexture>();
		
		m_callback = new TextureAssetCallBack(
			ref m_texIcon,
			global::Singleton<UserStatus>.GetInstance().playerWorlds[m_id].fileIcon,
			string.Empty, null, false
		);
	
	}//Start
	
	void Update ()
	{
		// Recolours only when the selection changed since the last check.
		if(m_list.selectedId != m_selectedIdHis) {
			if(m_id == m_list.selectedId) {
				m_texIcon.color = new Color32(255, 255, 255, 255);
			}
			else {
				m_texIcon.color = new Color32(128, 128, 128, 255);
			}
			
			m_selectedIdHis = m_list.selectedId;
		}
	}//Update
	
	public void OnClick()
	{
		m_list.selectedId = m_id;
	}//OnClick
	
};//MapWorldTarget
