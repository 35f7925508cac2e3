/*
 * Drives a dungeon selection panel that wraps a MapDungeonFrameList and keeps its world and area
 * ids in step with the list. SetBegin pushes the ids into the list, reports a title through the
 * title callback and, unless only data is wanted, shows the panel and starts a gamepad view over
 * the map buttons. The selectedId getter resolves the list's selection through
 * GetSelectedDungeonId, which checks world 1000 selections against the player's dungeons and
 * joins. SetEnd ends the list, and Update hides this panel once the list has gone inactive.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;


public class MapDungeonSel : MonoBhvEx
{
	public MapDungeonFrameList m_list;
	
	private int m_worldId;
	private int m_areaId; // NOTE: should belong to FrameList, but becasue reference from outer.
	
	/// <summary>
	/// Set by reference in the selectedId getter, only when a world 1000 selection has a positive
	/// dungeon id; otherwise it keeps its last value.
	/// </summary>
	private int mJoinMultiWorldId = 0;
	
	//タイトル表示用
	public SetWorldTitleDlg mSetWorldTitleCb = null;
	/// <summary>
	/// Set by the owner before SetBegin; SetData returns early while it is null, so the list's
	/// world and area are then not pushed again.
	/// </summary>
	public delegate void SetWorldTitleDlg( string title );
	
	public int selectedId
	{
		get{
			if( m_list == null ) return 0;
			// Reading this getter has side effects: it may overwrite mJoinMultiWorldId.
			int id = GetSelectedDungeonId(m_worldId, m_list.selectedWorldId, m_list.selectedAreaId, m_list.selectedDungeonId, ref mJoinMultiWorldId); 
			// A zero result clears the list's selection, so a dungeon that no longer resolves
			// stops showing as selected.
			if (id == 0) m_list.SetSelected(0, null); // √ necessary, could set from any.
			return id; 
		} 
	}

	/// <summary>
	/// Returns selectedDid unchanged unless listOrCatWid is 1000 and selectedDid is positive. In
	/// that case the id is kept if it is among the player's dungeons for world 99 or 98, or if some
	/// join holds it; otherwise the result is 0.
	/// </summary>
	public static int GetSelectedDungeonId(int listOrCatWid, int selectedWid, int selectedAid, int selectedDid, ref int joinMultiWid)
	{
		if (selectedDid > 0 && listOrCatWid == 1000)
		{
			// friend's dungeons
			joinMultiWid = selectedWid;
			UserStatus stat = Singleton<UserStatus>.GetInstance();
			
			if (joinMultiWid == 99 || joinMultiWid == 98)
			{
				int joinDun = Quest.GetDungeonLoc(joinMultiWid, selectedAid);
				if (stat.playerDungeons.ContainsKey(joinDun))
				{
					List<Quest.Dungeon> list = stat.playerDungeons[joinDun].Values.ToList();
					for (int i = 0, max = list.Count; i < max; i++)
						if (list[i].id == selectedDid) return selectedDid;	// あったら通常の別の冒険動作
				}
			}
			
			Quest.DungeonJoin join = null;
			List<Quest.DungeonJoin> joins = stat.playerDungeonJoins;
			// Linear search where the first join with a matching dungeon id wins.
			for (int i = 0, max = joins.Count; i < max; i++)
			{
				Quest.DungeonJoin j = stat.playerDungeonJoins[i];
				if (selectedDid == j.dungeon.id)
				{
					join = j;
					break;
				}
			}
			if (join == null) //万が一見つからない場合(みつからないはずだが)
	        {
				Dorbetor.Log.e("friend's dungeon not found");
	            return 0; //この後の処理で抜けるため、とりあえず0を返しておく
	        }
		}
		
		return selectedDid;
	}

	public		int		selectedAreaId	{ get{
		if( m_list == null ) return 0;
		return m_list.selectedAreaId; 
	}}
	
	public void	ResetSelected() { m_list.SetSelected( 0, null ); }
	
	public		int		joinMultiWorldId	{ get{ return mJoinMultiWorldId; } }

	
	/// <summary>
	/// These setters write the list too; worldId and areaId also keep a local copy for SetData.
	/// </summary>
	private int worldId {set {m_worldId = m_list.worldId = value;}}
	public int realWorldId {set { m_list.realWorldId = value; }}		// if 1000, correspond to xx00 world.. depends; if negative, then its one of those other worlds
	private int areaId {set {m_areaId = m_list.areaId = value;}}
	private bool enableArrow {set { m_list.enableArrow = value; }}

	public GameObject prefab {
		get { return m_list.m_prefab; }
	}
	public GameObject prefabMulti {
		get { return m_list.m_prefabMulti; }
	}

	protected override void OnInit()
	{
		m_list.gameObject.SetActive(false);
		base.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Behaviourオブジェクトが確実に初期化されてから呼ばれる
	/// </summary>
	protected override void LateInit()
	{
		Dorbetor.Log.i( "DungeonSel Start." );
	}
	
	protected override void UnLateInit()
	{
		mSetWorldTitleCb = null;
	}
	
	public void SetBegin(bool isArrow, int wid, int aid, bool setDataOnly = false)
	{
		enableArrow = isArrow;
		worldId = wid;
		areaId = aid;
		// Example: areaId 12345 in world 1000 gives 12345 % 10000 = 2345, then 2345 / 100 = 23.
		// Any other world gives 0.
		realWorldId = wid == 1000 ? m_areaId % 10000 / 100 : 0;
		
		if( m_list == null ) return;
		if( Singleton<UserStatus>.GetInstance().playerAreas == null ) return;
		
		SecureInit();
		
		// With setDataOnly the ids and title are refreshed, but the panel stays hidden and no view
		// starts.
		if( !setDataOnly ) gameObject.SetActive( true );
		
		//リスト内容更新
		SetData();
		
		//ビューアニメーションセット
		if( !setDataOnly ) SetBeginAnim();
	}
	
	
	/// <summary>
	/// 開始アニメーション設定を行います。
	/// </summary>
	private void SetBeginAnim()
	{
		var viewId = KeyboardGamepad.ViewIds.MAP_DUNGEON_SEL_START;

		// すでに開始しているGUIを上書きする
		if (KeyboardGamepad.ViewExist(viewId) == false)
		{
			Transform HU = GameObject.Find("MapBg").transform;
			Transform head = HU.BrutalFind("Head");
			Transform side = HU.BrutalFind("Side");
			Transform left = HU.BrutalFind("Left");
			
			KeyboardGamepad.StartAView(viewId, new Collider[]
			{
				side.BrutalFind("BtnJoin").collider,
				side.BrutalFind("BtnSingle").collider,
				side.BrutalFind("BtnMulti").collider,
				side.BrutalFind("BtnSp").collider,
				left.BrutalFind("Btn2Friend").collider,
				
				head.BrutalFind("HomeBtn").collider,
				head.BrutalFind("HomeInfo/Boost/BtnBoost").collider,
				head.BrutalFind("ReturnPanel/BtnReturn").collider,
			});
		}
		else
		{
			KeyboardGamepad.RestartExistView(viewId);
		}
		
		// The list is activated last, because Update hides the panel whenever the list is
		// inactive.
		m_list.gameObject.SetActive(true);
	}
	
	
	/// <summary>
	/// 終了を通知します。
	/// </summary>
	public void SetEnd()
	{
		SetEndAnim();
	}
	
	
	/// <summary>
	/// 終了アニメーション設定を行います。
	/// </summary>
	private void SetEndAnim()
	{
		// Input is held until the next view starts; the panel itself hides one frame after the
		// list deactivates.
		KeyboardGamepad.DisableTillNextView();
		
		m_list.SetEnd();
	}
	
	
	/// <summary>
	/// データ設定を行います。
	/// </summary>
	private void SetData()
	{
		if (mSetWorldTitleCb == null)
			return;
		
		// World 1000 gets a fixed join title and skips pushing the ids into the list.
		if( m_worldId == 1000 ){
			mSetWorldTitleCb( Singleton<TextResourceManager>.GetInstance().GetTextOrg( "MapDungeonSelGameTypeJoin" ) );
		}
		else{
			if (Singleton<UserStatus>.GetInstance().playerAreas.ContainsKey(m_worldId) == true &&
				Singleton<UserStatus>.GetInstance().playerAreas[m_worldId].ContainsKey(m_areaId) == true)
			{
				Quest.Area area = Singleton<UserStatus>.GetInstance().playerAreas[m_worldId][m_areaId];
				
				//タイトルへ
				mSetWorldTitleCb( area.title );
			}
			else{
				mSetWorldTitleCb( Singleton<TextResourceManager>.GetInstance().GetText( "MapDungeonSelNoDungeon" ) );
			}
		
			m_list.worldId = m_worldId; //→この値でリスト側のリソースを更新させるため、子→親へアップデートとなった
			m_list.areaId = m_areaId;   //→この値でリスト側のリソースを更新させるため、子→親へアップデートとなった
		}
	}
	
	
	
	void Update ()
	{
		// Polled every frame, so deactivating the list from any code also hides this panel.
		if( m_list.gameObject.activeSelf == false ){
			EventSetActiveFalse();
		}
	}
	
	public void EventSetActiveFalse()
	{
		Dorbetor.Log.d( this.name + ": Set Active false." );
		m_isDecide = false;
		gameObject.SetActive( false );
	}

	public bool isHidden { get { return !gameObject.activeSelf; } }
}
