/*
 * Builds the scrollable mission list, one cursor per mission, and shows or hides it. Init destroys
 * a template cursor, caches the scroll panel's Y position and clip offset, and hides the object.
 * SetClose stores those values again so that a later SetList with restorePos puts the scroll back.
 * SetList registers the keyboard/gamepad view, destroys and unregisters the old cursors, sorts and
 * counts the missions, creates cursors with their colliders and picks the step. Update applies a
 * deferred bounds restriction when the cursor count has changed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MenuMissionList : Base
{
	public GameObject m_prefab = null;
	public Transform m_trRoot = null;
	public GameObject m_goNoMission = null;
	public UILabel m_noMission = null;

	public int selectedId{ get { return this.m_selectedId;} set{ this.m_selectedId = value;}}
	/// <summary>
	/// -1 means nothing is selected; SetList resets it to -1 whenever cursors are built.
	/// </summary>
	private int m_selectedId = -1;
	private UIScrollView mScrollView;
	private List<MenuMissionCursor> m_cursorList = null;
	private enum STEP
	{
		NO,
		ADD_NEW,
		SELECT,
		END,
		MAX
	}

	private STEP m_step = STEP.NO;
	/// <summary>
	/// Starts at MAX, which no step uses, so the first Update always sees a change.
	/// </summary>
	private STEP m_stepHis = STEP.MAX;
	/// <summary>
	/// Set by SetList when the cursor count changed; the next Update does the bounds restriction
	/// and clears it.
	/// </summary>
	private bool mRestrictWzinBounds;
	private float mPanelYCache;
	private float mPanelOffsetYCache;

	public void Init()
	{
		// The template cursor placed under the root is destroyed, so only cursors built from
		// m_prefab remain.
		Transform trCursor = m_trRoot.Find("MenuMissionCursor");
		if (trCursor != null)
		{
			UnityEngine.Object.Destroy(trCursor.gameObject);
		}

		this.mScrollView = base.gameObject.GetComponent<UIScrollView>();

		// Scroll position and clip offset cached here are what SetList restores when restorePos is
		// true.
		this.mPanelYCache = mScrollView.transform.localPosition.y;
		this.mPanelOffsetYCache = GetComponent<UIPanel>().clipOffset.y;

		this.gameObject.SetActive(false);
	}

	public void SetList(List<PlayerData.Mission> _list, List<int> _focusList, bool restorePos = false)
	{
		KeyboardGamepad.ViewIds viewids = KeyboardGamepad.ViewIds.MISSION_LIST_START;
		if (!KeyboardGamepad.ViewExist(viewids))
		{
			KeyboardGamepad.StartAView(viewids
				, new Collider[] { GameObject.Find("MenuPanel").BrutalFind("MenuBg/BtnReturnFrame/ReturnBtn", true).collider }
				, true, false
			);
		}
		else
		{
			KeyboardGamepad.RestartExistView(viewids);
		}

		int OldColliderCount = 0;
		if (m_cursorList != null)
		{
			OldColliderCount = m_cursorList.Count;
			// Each old cursor's collider leaves the navigation view before its object is
			// destroyed, so the view holds no colliders of removed cursors.
			for (int i = 0; i < OldColliderCount; ++i)
			{
					GameObject cGO = m_cursorList[i].gameObject;
					KeyboardGamepad.RemoveCollider(KeyboardGamepad.ViewIds.MISSION_LIST_START, cGO.collider);
					UnityEngine.Object.Destroy(cGO);
			}
		}
		
		// Sorts in place by descending sortPriority, then by sortId.
		CollectionSort<PlayerData.Mission>.Sort(_list, "sortPriority DESC, sortId");
		int nbNew = 0;
		int nbAnim = 0;
		for (int i = 0; i < _list.Count; i++)
		{
			// NEW_ANIM counts as both new and animated, e.g. the statuses NEW, NEW_ANIM, CLEAR
			// give nbNew 2 and nbAnim 1.
			if (_list[i].stat == GameData.MISSION_STAT.NEW || _list[i].stat == GameData.MISSION_STAT.NEW_ANIM)
			{
				nbNew++;
			}

			if (_list[i].stat == GameData.MISSION_STAT.NEW_ANIM)
			{
				nbAnim++;
			}
		}
		
		this.gameObject.SetActive(true);
		this.m_cursorList = new List<MenuMissionCursor>();

		// An empty list shows the no-mission text and leaves m_step unchanged.
		if (_list.Count == 0)
		{
			// NO MISSION
			this.m_noMission.text = Singleton<TextResourceManager>.GetInstance().GetText("MenuMissionNoMission", false);
			this.m_goNoMission.SetActive(true);
		}
		else
		{
			for (int i = 0; i < _list.Count; i++)
			{
				AddCursor(i, nbNew, _list[i], _focusList);
			}
			m_selectedId = -1;
			if (nbNew > 0)
			{
				m_step = STEP.ADD_NEW;
			}
			else
			{
				m_step = STEP.SELECT;
			}

			// One delayed sound plays for the whole list if any mission animates.
			if (nbAnim > 0)
			{
				// クエスト
				SoundManager.GetInstance().PlayDelayed("Sound/SeMenu/menu_dir_card02", 0.3f);
			}

			this.m_goNoMission.SetActive(false);
		}

		ArpgExtensions.ResetPositionHack(this.mScrollView, 1.0f);

		if (restorePos)
		{
			Vector3 panelPos = this.mScrollView.transform.localPosition;
			panelPos.y = this.mPanelYCache;
			this.mScrollView.transform.localPosition = panelPos;

			panelPos = this.mScrollView.panel.clipOffset;
			panelPos.y = this.mPanelOffsetYCache;
			this.mScrollView.panel.clipOffset = panelPos;
		}
		// With the same cursor count as before the bounds are restricted now; otherwise it is left
		// to the next Update. On a first call with an empty list both counts are 0.
		if (m_cursorList.Count == OldColliderCount)
		{
			mScrollView.RestrictWithinBounds(true, false, true);
		}
		else
		{
			mRestrictWzinBounds = true;
		}
	}

	public void SetClose()
	{
		// Saving the position on close is what lets SetList restore it later.
		mPanelYCache = this.mScrollView.transform.localPosition.y;
		mPanelOffsetYCache = this.mScrollView.panel.clipOffset.y;

		KeyboardGamepad.DisableTillNextView();
		this.gameObject.SetActive(false);
	}

	private void AddCursor(int _id, int _nbNew, PlayerData.Mission _mission, List<int> _focusList)
	{
		GameObject go = UnityEngine.Object.Instantiate(m_prefab) as GameObject;
		go.SetActive(true);
		go.transform.parent = m_trRoot;

		MenuMissionCursor obj = go.transform.GetSafeComponent<MenuMissionCursor>();
		bool isFocus = false;
		// isFocus is true when the mission id appears anywhere in _focusList; a null list focuses
		// nothing.
		if (_focusList != null)
		{
			for (int i = 0; i < _focusList.Count; i++)
			{
				if (_focusList[i] == _mission.id)
				{
					isFocus = true;
				}
			}
		}
		obj.SetData(_id, _nbNew, _mission, this, isFocus);
		KeyboardGamepad.AddCollider(KeyboardGamepad.ViewIds.MISSION_LIST_START, go.collider, false);
		m_cursorList.Add(obj);
	}

	void Update()
	{
		// The deferred restriction uses its own flag and returns, so step handling is skipped for
		// that frame.
		if (mRestrictWzinBounds)
		{
			mRestrictWzinBounds = false;
			mScrollView.RestrictWithinBounds(false, false, true);
			return;
		}
		if (m_step != m_stepHis)
		{
			m_stepHis = m_step;
			switch (m_step)
			{
				case STEP.NO: break;
				case STEP.ADD_NEW: break;
				case STEP.SELECT: break;
				case STEP.END: break;
			}
		}

		switch (m_step)
		{
			case STEP.NO: break;
			case STEP.ADD_NEW: break;
			case STEP.SELECT: break;
			case STEP.END: break;
		}
	}
}
