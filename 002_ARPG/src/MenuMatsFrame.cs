/*
 * Shows the materials a recipe needs, and the time it needs, as a panel that slides up from below
 * the screen. Awake caches child labels, hides both time groups, places the panel and deactivates
 * it, so Recipe and the view mode must be set before it is activated. Enabling the panel makes the
 * next Update rebuild everything. The rebuild destroys the old material instances, fills the
 * MatInfo list from the recipe and the user's stock, creates one prefab per material, fills the
 * time label and starts the slide-in. SetEnd slides the panel out, and EventSetActiveFalse
 * deactivates it when that tween finishes.
 */
using UnityEngine;
using System.Collections.Generic;
using Dorbetor;

public class MenuMatsFrame : MenuBase
{
	// 素材のプレハブ（素材１アイテム）.
	public GameObject m_matPrefab;

	// アイテム
	private UILabel mHeading1Lbl;
	private UILabel mHeading2Lbl;

	// 製造時間
	private GameObject mProductionRequireTimeObj;
	private UILabel mProductionRequireTimeText;

	// 強化時間
	private GameObject mExpandingRequireTimeObj;
	private UILabel mExpandingRequireTimeText;

	// 必要素材表示用（内部的にはUITexture）.
	class MatInfo
	{
		/// <summary>
		/// Looked up in the user's item stock and appended to the icon name.
		/// </summary>
		public int id;				// 素材だからstdID.
		/// <summary>
		/// Stock count read when the list is rebuilt; GetIsShortMat compares it with use.
		/// </summary>
		public int poss;			// 所持数
		/// <summary>
		/// Count the recipe requires; it is drawn on the icon only when above one.
		/// </summary>
		public int use;				// 個数
		public string iconName;    	// 素材のアイコン.
		public UITexture texIcon;	// 素材のテクスチャ
		/// <summary>
		/// Keeps the icon loader created in AddMat alive for this material.
		/// </summary>
		public TextureAssetCallBack callBack;

		// コンストラクタ
		public MatInfo()
		{
			id = 0;
			poss = 0;
			use = 0;
			iconName = null;
			texIcon = null;
			callBack = null;
		}
	};

	//! コンストラクタ
	public MenuMatsFrame ()
	{
		m_recipe = null;
	}

	// レシピデータ
	public GameData.RecipeData Recipe {
		get { return m_recipe; }
		set { m_recipe = value; }
	}
	private GameData.RecipeData	m_recipe;

	// 表示形態
	public enum ViewMode
	{
		ItemProduction,		// アイテム製造
		FirmExpanding,		// 強化
	};
	/// <summary>
	/// Picks which time group SetProcessInfo shows; it must be set before the rebuild runs in
	/// Update.
	/// </summary>
	private ViewMode mViewMode;

	// 素材情報リスト.
	private List<MatInfo> m_matList;

	// 素材の表示数
	private readonly int MATERIAL_MAX = 5;

	// 素材の位置.
	private readonly Vector3[] MAT_POSES = {
		// 上段
		new Vector3(-151.0f, 120.6f, 0.0f),
		new Vector3(0.0f, 120.6f, 0.0f),
		new Vector3(151.0f, 120.6f, 0.0f),
		// 下段
		new Vector3(-75.0f, 0.0f, 0.0f),
		new Vector3(75.0f, 0.0f, 0.0f)
	};

	// 移動アニメーション.
	private TweenPosition	m_beginAnim;
	private TweenPosition	m_endAnim;

	// 移動オフセット.
	private readonly Vector3 MAT_POS_OFS = new Vector3(-248.0f, -2.0f, 0.0f);
	private readonly Vector3 MAT_POS_SPAN = new Vector3(100.0f, 0.0f, 0.0f);

	// ステップ.
	private enum STEP
	{
		NO = 0,
		MAIN,

		MAX
	}
	/// <summary>
	/// Update acts only when m_step differs from m_stepHis, so resetting m_stepHis to NO in
	/// OnEnable forces one rebuild per activation.
	/// </summary>
	private STEP	m_step;
	private STEP	m_stepHis;

	//----------------------------------------------------------------------
	// 開始・終了
	//----------------------------------------------------------------------
	void OnEnable()
	{
		m_step = STEP.MAIN;
		m_stepHis = STEP.NO;
	}

	public void SetHeading1(string label)
	{
		if (mHeading1Lbl == null)
		{
			// Looked up here as well, so the label can be set even if Awake has not run yet.
			mHeading1Lbl = transform.Find("Header1/Text").GetSafeComponent<UILabel>();
		}

		mHeading1Lbl.text = label;
	}

	public void SetHeading2(string label)
	{
		if (mHeading2Lbl == null)
		{
			mHeading2Lbl = transform.Find("Header2/Text").GetSafeComponent<UILabel>();
		}

		mHeading2Lbl.text = label;
	}

	public void SetProductionRequireTime(bool _isEnable)
	{
		if (mProductionRequireTimeText == null)
		{
			mProductionRequireTimeText = transform.Find("ProductionRequireTime/Text").GetSafeComponent<UILabel>();
		}

		// Toggles only the text label; SetProcessInfo decides whether the parent group is shown.
		mProductionRequireTimeText.gameObject.SetActive(_isEnable);
	}

	public void SetViewMode(ViewMode viewMode)
	{
		mViewMode = viewMode;
	}
	
	//----------------------------------------------------------------------
	// 素材所持数チェック.
	//----------------------------------------------------------------------
	public bool GetIsShortMat()
	{
		// Returns true at the first material whose stock is below the required count, and false
		// for an empty list; m_matList is only created in Start.
		for(int i=0; i<m_matList.Count; i++)
		{
			if(m_matList[i].poss < m_matList[i].use)
			{
				return true;
			}
		}

		return false;
	}

	//----------------------------------------------------------------------
	// 製造に必要な情報
	//----------------------------------------------------------------------
	private void SetProcessInfo()
	{
		// Index i also picks the slot in MAT_POSES, so the recipe must have no more than five
		// materials.
		for(int i=0; i<m_matList.Count; i++)
		{
			AddMat(i);
		}

		if (mViewMode == ViewMode.FirmExpanding)
		{
			mExpandingRequireTimeObj.SetActive(true);
			mProductionRequireTimeObj.SetActive(false);
			// In expanding mode the raw createTime number is shown as is.
			mExpandingRequireTimeText.text = m_recipe.createTime.ToString();
		}
		else if (mViewMode == ViewMode.ItemProduction)
		{
			mExpandingRequireTimeObj.SetActive(false);
			mProductionRequireTimeObj.SetActive(true);

			string resultText;
			// The end time is the recipe's createTime added to the player's current time;
			// GetRemainTime formats the time left until then into resultText.
			bool isFinished = Utility.GetRemainTime(m_recipe.createTime + Singleton<UserStatus>.GetInstance().playerBasic.now(), out resultText);

			mProductionRequireTimeText.text = resultText;
		}
	}

	//! 生成
	private void AddMat(int _num)
	{
		// プレハブが登録されているか？.
		if (m_matPrefab == null)
		{
			Log.e("Mat Prefab is not assigned.");
		}

		// インスタンス作成.
		Vector3 tmp = MAT_POSES[_num];
		GameObject go;
		// Created at the frame's world position, then reparented and moved to its slot in local
		// space.
		go = GameObject.Instantiate(m_matPrefab, transform.position, transform.rotation) as GameObject;
		go.transform.parent		= transform;
		go.transform.localPosition	= tmp;
		go.transform.localScale		= new Vector3(1.0f, 1.0f, 1.0f);
		// Names follow the slot index, e.g. MenuMatTarget0 to MenuMatTarget4.
		go.name	= "MenuMatTarget" + _num;

		GameObject goNum = go.transform.FindChild("MatNum").gameObject;

		// A use of 3 shows "3" on the badge; a use of 1 hides the badge.
		if(1 < m_matList[_num].use)
		{
			UILabel goNumText = goNum.transform.Find("Text").GetSafeComponent<UILabel>();
			goNumText.text = m_matList[_num].use.ToString();

			goNum.SetActive(true);
		}
		else
		{
			goNum.SetActive(false);
		}

		// The UITexture on the prefab root is stored so DestroyAllMat can reach the instance
		// through it.
		m_matList[_num].texIcon = go.GetSafeComponent<UITexture>();
		m_matList[_num].callBack = new TextureAssetCallBack(ref m_matList[_num].texIcon, m_matList[_num].iconName);	// 素材のアイコン画像.

		// 所持数によるグレー化
		bool hasIt = Singleton<UserStatus>.GetInstance().itemStock.ContainsKey(m_matList[_num].id);
		bool hasEnough = false;
		if (hasIt)
		{
			hasEnough = m_matList[_num].use <= Singleton<UserStatus>.GetInstance().ItemNum(m_matList[_num].id);
		}
		m_matList[_num].texIcon.color = (hasIt && hasEnough) ? ArpgExtensions.mColorWhite : ArpgExtensions.mColorGray;
	}

	//! 素材UITexture全破棄.
	private void DestroyAllMat()
	{
		if(m_matList == null)
		{
			return;
		}

		// Each instance is destroyed through its icon's GameObject, and the list is then cleared
		// so CheckMatInfo starts from empty.
		for(int i=0; i<m_matList.Count; i++)
		{
			GameObject.Destroy(m_matList[i].texIcon.gameObject);
		}
		m_matList.Clear();
	}

	//! 素材情報生産
	private void CheckMatInfo()
	{
		// matIds and matNums are parallel lists read by the same index.
		for(int i=0; i<m_recipe.matIds.Count; ++i)
		{
			MatInfo tempData = new MatInfo();

			tempData.id = m_recipe.matIds[i];
			tempData.poss = Singleton<UserStatus>.GetInstance().ItemNum(m_recipe.matIds[i]);
			tempData.use = m_recipe.matNums[i];
			tempData.iconName = "card_s_" + m_recipe.matIds[i];
				
			m_matList.Add(tempData);
		}
	}

	//----------------------------------------------------------------------
	// Update関数.
	//----------------------------------------------------------------------
	private void Update()
	{
		if(m_step != m_stepHis)
		{
			m_stepHis = m_step;

			switch(m_step)
			{
			case STEP.MAIN:
				m_endAnim = null;
				// The order matters: old instances are removed before the list is refilled, and
				// instances exist before the slide-in starts.
				DestroyAllMat();
				CheckMatInfo();
				SetProcessInfo();
				SetBeginAnim();
				break;
			}
		}
	}


	//----------------------------------------------------------------------
	// Updateイベント
	//----------------------------------------------------------------------
	private void Awake()
	{
		if (mProductionRequireTimeObj == null)
		{
			mProductionRequireTimeObj = transform.Find("ProductionRequireTime").gameObject;
			mProductionRequireTimeText = mProductionRequireTimeObj.transform.Find("Text").GetSafeComponent<UILabel>();
			mProductionRequireTimeObj.SetActive(false);
		}

		if (mExpandingRequireTimeObj == null)
		{
			mExpandingRequireTimeObj = transform.Find("ExpandingRequireTime").gameObject;
			mExpandingRequireTimeText = mExpandingRequireTimeObj.transform.Find("Text").GetSafeComponent<UILabel>();
			mExpandingRequireTimeObj.SetActive(false);
		}

		if (mHeading1Lbl == null)
		{
			mHeading1Lbl = transform.Find("Header1/Text").GetSafeComponent<UILabel>();
		}

		if (mHeading2Lbl == null)
		{
			mHeading2Lbl = transform.Find("Header2").GetSafeComponent<UILabel>();
		}

		// 配置ミス対策で昔の残骸を消しているだけ
		GameObject.Destroy(transform.Find("MenuMatTarget").gameObject);

		// Rest position at the off-screen y, before the panel is deactivated.
		transform.localPosition = new Vector3(30.31595f, -524.39343f, 0.0f);

		// 一度消す.
		gameObject.SetActive(false);
	}

	private void Start()
	{
		// Start runs on the first activation, before the first Update that rebuilds the list.
		m_matList = new List<MatInfo>();
	}

	//----------------------------------------------------------------------
	// 機能関数群
	//----------------------------------------------------------------------

	//! 終了.
	public void SetEnd()
	{
		// Ignored while the panel is inactive or an end tween already exists; m_endAnim is cleared
		// on each rebuild and destroyed in EventSetActiveFalse, so the next close works.
		if(!gameObject.activeSelf)
		{
			return;
		}
		
		if(m_endAnim)
		{
			return;
		}

		SetEndAnim();
	}

	//----------------------------------------------------------------------
	// 動いてビューイン.
	//----------------------------------------------------------------------
	private void SetBeginAnim()
	{
		// Slides from y -680 up to -79.39343 over 0.5 s with x fixed.
		SetTweenPosition(gameObject, ref m_beginAnim,
		                 new Vector3(30.31595f, -680.0f, 0.0f), new Vector3(30.31595f, -79.39343f, 0.0f), 0.5f, UITweener.Method.EaseOut);
	}

	//----------------------------------------------------------------------
	// 動いて消える.
	//----------------------------------------------------------------------
	private void SetEndAnim()
	{
		// Reverse of the slide-in path, with the same duration and easing.
		SetTweenPosition(gameObject, ref m_endAnim,
		                 new Vector3(30.31595f, -79.39343f, 0.0f), new Vector3(30.31595f, -680.0f, 0.0f), 0.5f, UITweener.Method.EaseOut);

		EventDelegate del;
		del = new EventDelegate();
		// The callback is bound by method name, so EventSetActiveFalse must stay public under that
		// name.
		del.Set(this, "EventSetActiveFalse");
		m_endAnim.onFinished.Add(del);
	}

	public void EventSetActiveFalse()
	{
		Log.d (name + ": Set Active false.");
		m_isDecide = false;
		// Both tweens are removed so the next open and close create fresh ones.
		SafeDestroy(ref m_beginAnim);
		SafeDestroy(ref m_endAnim);
		gameObject.SetActive(false);
	}
}
