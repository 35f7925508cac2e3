/*
 * Runs a step-by-step character creation screen with Intro, Gender, Face, HairStyle and Name
 * scenes, where each scene except Intro has a matching tab. Scenes call back into this class to
 * move forward or back. The tab handlers switch the scene and tab and record the furthest step
 * reached. The change callbacks copy the scenes' picks into mSheet and ask CommonActor to rebuild
 * the preview, which Update attaches under the model hub once it matches. When every scene has
 * been hidden, LateUpdate fades in a blackout and IsVisible turns false.
 */
using UnityEngine;

public class CharaCreationMain : MonoBehaviour
{
	/// <summary>
	/// The order matters: the tab handlers compare mUnlockedScene with these values using &lt; and
	/// &gt;=, and Max sizes mSceneBases.
	/// </summary>
	private enum Scene {
		Intro,
		Gender,
		Face,
		HairStyle,
		Name,
		Max,
	};

	/// <summary>
	/// Tab has no Intro entry, so a Tab value is one less than the Scene of the same name; index
	/// each array with its own enum.
	/// </summary>
	private enum Tab {
		Gender,
		Face,
		HairStyle,
		Name,
		Max,
	};
	
	private UIWidget mBlackoutWidget;
	/// <summary>
	/// Eased alpha for the blackout widget; LateUpdate steps it and copies the value across.
	/// </summary>
	private CustomEase.EaseVal mBlackoutAlphaEv;
	private SceneBase[] mSceneBases = new SceneBase[(int)Scene.Max];
	private SceneBase mCurrentScene;
	private GenderScene mGenderScene;
	private FaceScene mFaceScene;
	private HairStyleScene mHairStyleScene;
	private NameScene mNameScene;
	private TabCls[] mTabs = new TabCls[(int)Tab.Max];
	/// <summary>
	/// Static, so it can be set through isEditMode before this component starts; InitModel reads it
	/// in Start.
	/// </summary>
	private static bool mIsEditMode = false;
	/// <summary>
	/// The appearance used for the preview and for the create or edit request; it stays null until
	/// Start runs InitModel.
	/// </summary>
	private FittingRoom.OrderSheet mSheet;
	private GameObject mEightCharLimitGo;
	private EquipModelView mEquipCharaBase;
	public CharaCreationController mCharacterController;
	private TabCls mCurrentTab;
	/// <summary>
	/// The furthest step opened so far; it defaults to Intro, so no tab tap works until a scene has
	/// moved forward.
	/// </summary>
	private Scene mUnlockedScene;
	private Transform mGenderBtnTran;
	private Transform mFaceBtnTran;
	private Transform mHairStyleBtnTran;
	private Transform mNameBtnTran;
	
	/// <summary>
	/// mCurrentScene must already be set, which is why Awake assigns it before any handler can run.
	/// </summary>
	private void SwitchScene(Scene newScene)
	{
		mCurrentScene.Hide();
		mCurrentScene = mSceneBases[(int)newScene];
		mCurrentScene.Show(mSheet);
	}
	
	private void SwitchTab(Tab newTab)
	{
		mCurrentTab.enable = false;
		mCurrentTab = mTabs[(int)newTab];
		mCurrentTab.enable = true;
	}
	
	private void Awake()
	{
		// Init
		var charaModelBase  = base.transform.BrutalFind("CommonStuff/CharaView/Camera3D/CharaModelHub");
		var tabsTran = base.transform.BrutalFind("CommonStuff/Tabs");
		
		// Tab.
		mTabs[(int)Tab.Gender] = new TabCls(tabsTran, "Gender", this.GenderTabClicked);
		mTabs[(int)Tab.Face] = new TabCls(tabsTran, "Face", this.FaceTabClicked);
		mTabs[(int)Tab.HairStyle] = new TabCls(tabsTran, "HairStyle", this.HairStyleTabClicked);
		mTabs[(int)Tab.Name] = new TabCls(tabsTran, "Name", this.NameTabClicked);
		mCurrentTab = mTabs[(int)Tab.Gender];
		
		// Kept so the *TabCode methods can replay a click on these buttons through SendMessage.
		mGenderBtnTran = tabsTran.BrutalFind("Gender");
		mFaceBtnTran = tabsTran.BrutalFind("Face");
		mHairStyleBtnTran = tabsTran.BrutalFind("HairStyle");
		mNameBtnTran = tabsTran.BrutalFind("Name");
		
		// Init scene
		mSceneBases[(int)Scene.Intro] = new IntroScene(base.transform.BrutalFind("01Intro"), this.GenderTabClicked, charaModelBase);
		mSceneBases[(int)Scene.Gender] = mGenderScene = new GenderScene(base.transform.BrutalFind("02Gender"), this.FaceTabClicked, this.UpdateGender);
		mSceneBases[(int)Scene.Face] = mFaceScene = new FaceScene(base.transform.BrutalFind("03Face"), this.HairStyleTabClicked, this.GenderTabCode, this.UpdateChara);
		mSceneBases[(int)Scene.HairStyle] = mHairStyleScene = new HairStyleScene(base.transform.BrutalFind("04HairStyle"), this.NameTabClicked, this.FaceTabCode, this.UpdateChara);
		mSceneBases[(int)Scene.Name] = mNameScene = new NameScene(base.transform.BrutalFind("05Name"), this.EndOfSetup, this.HairStyleTabCode);
		
		mEightCharLimitGo = base.transform.BrutalFind("05Name/Wrapper/EightCharLimit").gameObject;
		
		// Intro is shown first; at this point mSheet is still null because InitModel only runs in
		// Start.
		mCurrentScene = mSceneBases[0];
		mCurrentScene.Show(mSheet);
		
		// for create chara
		var charaView = base.transform.BrutalFind("CommonStuff/CharaView");
		mEquipCharaBase = charaView.GetComponent<EquipModelView>();
		
		// BlackOut
		mBlackoutWidget = base.transform.BrutalFind("CommonStuff/BlackOut").GetComponent<UIWidget>();
		// The blackout starts transparent and inactive; its active state later marks that the fade
		// has already begun.
		mBlackoutWidget.alpha = 0f;
		mBlackoutAlphaEv = new CustomEase.EaseVal(0f, null);
		mBlackoutWidget.gameObject.SetActive(false);
	}
	
	private void Start()
	{
		// InitModel must come first, because UpdateModel does nothing while mSheet is null.
		InitModel();
		UpdateModel();
	}
	
	private void OnDestroy()
	{
		// Each scene is uninitialised before the shared SceneBase state is released.
		for (int i = 0, max = mSceneBases.Length; i < max; i++)
		{
			mSceneBases[i].Uninit();
			mSceneBases[i] = null;
		}
		SceneBase.UnInitBaseCls();
		
		mSceneBases = null;
		mCurrentScene = null;
	}

	/// <summary>
	/// Intro and Gender are the first two steps, so returning is refused on both.
	/// </summary>
	public bool canReturn
	{
		get
		{
			if (mCurrentScene == mSceneBases[(int)Scene.Intro])
			{
				return false;
			}
			else if (mCurrentScene == mSceneBases[(int)Scene.Gender])
			{
				return false;
			}
			return true;
		}
	}
	
	/// <summary>
	/// Routes through the creation callback, which hides all scenes and so lets LateUpdate start
	/// the blackout.
	/// </summary>
	public void HideCurrenView()
	{
		UserNActorCreatedCb();
	}
	
	private void Update()
	{
		// While loading, this polls every frame and re-requests the actor until it matches mSheet,
		// then attaches it once and clears the flag.
		if(mCharacterController.mShowLoading && MonoSingleton<CommonActor>.GetInstance().actor != null)
		{
			if (!MonoSingleton<CommonActor>.GetInstance().GetIsSameActor(mSheet))
			{
				MonoSingleton<CommonActor>.GetInstance().Create(mSheet);	
			}
			else
			{
				mCharacterController.mShowLoading = false;
				mEquipCharaBase.gameObject.SetActive(true);
	
		    	var charaView = base.transform.BrutalFind("CommonStuff/CharaView");
				var charaModelBase = charaView.BrutalFind("Camera3D/CharaModelHub/CharaModelBase").gameObject;
				var actorGO = MonoSingleton<CommonActor>.GetInstance().actor;
				
				MonoSingleton<CommonActor>.GetInstance().SetLayerGui();
				
				var charaTran = actorGO.transform;
				charaTran.parent = charaModelBase.transform;
				// Negating CharaModelBase's local position places the actor at the hub's origin
				// when the base has no rotation or scale. For example, a base at (0, 1.2, 0) gives
				// the actor (0, -1.2, 0).
				charaTran.localPosition = new Vector3(-charaModelBase.transform.localPosition.x, -charaModelBase.transform.localPosition.y, -charaModelBase.transform.localPosition.z);
				charaTran.localScale = Vector3.one;
				charaTran.localRotation = Quaternion.identity;
				charaTran.gameObject.SetActive(true);
				MonoSingleton<CommonActor>.GetInstance().SetAnimStand();
			}
		}
	}
	
	private void LateUpdate()
	{
		// The widget alpha is only written on frames where Step reports a change.
		if (mBlackoutAlphaEv.Step())
		{
			var alpha = mBlackoutAlphaEv.Get();
			mBlackoutWidget.alpha = alpha;
		}
		
        // Every scene is stepped each frame, even hidden ones, so their own transitions can
        // finish.
        bool IsEnable = false;
        for (int i = 0; i < (int)Scene.Max; ++i)
        {
            mSceneBases[i].Step();
            if (mSceneBases[i].IsVisible())
            {
                IsEnable = true;
            }
        }
        // Checking activeSelf makes this fire only once: the widget is activated in the same block
        // that starts the fade.
        if (!IsEnable && !mBlackoutWidget.gameObject.activeSelf)
        {
        	mBlackoutAlphaEv.To(1f, 1f, null);
        	mBlackoutWidget.gameObject.SetActive(true);
            mCharacterController.mShowLoading = true;
        }
	}
	
	/// <summary>
	/// False only once the blackout is fully opaque at exactly 1.
	/// </summary>
	public bool IsVisible()
	{
		return mBlackoutWidget.alpha != 1f;
	}
	
	#region Tap handle
	
	private void GenderTabCode()
	{
		// Replays a tap on the Gender tab button so going back runs through the same handler as a
		// tab tap.
		mGenderBtnTran.SendMessage("OnClick");
	}
	
	private void GenderTabClicked(GameObject go)
	{
		// A sender whose parent is named "Tabs" counts as a tab tap and only works once the step
		// is unlocked. A null sender or any other sender always switches and raises the unlock.
		// For example, with Face unlocked, a tap on the HairStyle tab is ignored, but the Face
		// scene's forward call opens HairStyle.
		var isSwitchCall = go == null ? false : go.transform.parent.name == "Tabs";
		
		if (isSwitchCall == false || mUnlockedScene >= Scene.Gender)
		{
			if (mUnlockedScene < Scene.Gender)
			{
				mUnlockedScene = Scene.Gender;
			}
			
        	SwitchScene(Scene.Gender);
			SwitchTab(Tab.Gender);
		}
	}
	
	private void FaceTabCode()
	{
		mFaceBtnTran.SendMessage("OnClick");
	}
	
	private void FaceTabClicked(GameObject go)
	{
		// Same gate as GenderTabClicked, at the Face step.
		var isSwitchCall = go == null ? false : go.transform.parent.name == "Tabs";
		
		if (isSwitchCall == false || mUnlockedScene >= Scene.Face)
		{
			if (mUnlockedScene < Scene.Face)
			{
				mUnlockedScene = Scene.Face;
			}
			
			SwitchScene(Scene.Face);
			SwitchTab(Tab.Face);
		}
	}
	
	private void HairStyleTabCode()
	{
		mHairStyleBtnTran.SendMessage("OnClick");
	}
	
	private void HairStyleTabClicked(GameObject go)
	{
		// Same gate, at the HairStyle step.
		var isSwitchCall = go == null ? false : go.transform.parent.name == "Tabs";
		
		if (isSwitchCall == false || mUnlockedScene >= Scene.HairStyle)
		{
			if (mUnlockedScene < Scene.HairStyle)
			{
				mUnlockedScene = Scene.HairStyle;
			}
			
			SwitchScene(Scene.HairStyle);
			SwitchTab(Tab.HairStyle);
		}
	}
	
	private void NameTabCode()
	{
		mNameBtnTran.SendMessage("OnClick");
	}
	
	private void NameTabClicked(GameObject go)
	{
		// Same gate, at the Name step.
		var isSwitchCall = go == null ? false : go.transform.parent.name == "Tabs";
		
		if (isSwitchCall == false || mUnlockedScene >= Scene.Name)
		{
			if (mUnlockedScene < Scene.Name)
			{
				mUnlockedScene = Scene.Name;
			}
			
			SwitchScene(Scene.Name);
			SwitchTab(Tab.Name);
		}
	}
	
	#endregion
	
	#region Simple model
	
	/// <summary>
	/// Setting the flag makes Update attach the actor once CommonActor has one matching mSheet.
	/// </summary>
	private void UpdateModel()
	{
		if (mSheet != null)
		{
			mCharacterController.mShowLoading = true;
			MonoSingleton<CommonActor>.GetInstance().Create(mSheet);
		}
	}
	
	public static bool isEditMode
	{
		get { return mIsEditMode; }
		set { mIsEditMode = value; }
	}
	
	private void InitModel()
	{
		GameData.ActorParts ap = Singleton<UserStatus>.GetInstance().mActorParts;
		
		// The costume, head gear and weapon ids are fixed; only face, hair, colours and gender
		// come from the player or the defaults.
		mSheet = new FittingRoom.OrderSheet();
		mSheet.costume = 370118;
		mSheet.head_gear = 360004;
		mSheet.weapon = 300001;
		
		// In edit mode the current player's look is copied, with gender 0 read as male. Otherwise
		// the first male face and hair from the part tables are used.
		if (isEditMode)
		{
			var playerActor = Singleton<UserStatus>.GetInstance().playerActor;
			mSheet.eye = playerActor.eyeColor;
			mSheet.face = playerActor.faceStyle;
			mSheet.hair = playerActor.hairStyle;
			mSheet.hair_color = playerActor.hairColor;
			mSheet.head_gear = 360000;
			mSheet.is_male = (playerActor.gender == 0);
			mSheet.skin = playerActor.skinColor;
		}
		else
		{
			mSheet.eye = 0;
			mSheet.face = ap.maleFace[0];
			mSheet.hair = ap.maleHair[0];
			mSheet.hair_color = 0;
			mSheet.head_gear = 360000;
			mSheet.is_male = true;
			mSheet.skin = 0;
		}
	}
	
	/// <summary>
	/// First passes the chosen gender to the other scenes. Then it maps their current face and hair
	/// indices through the male or female part tables; a gender value of 0 means male.
	/// </summary>
	private void UpdateGender()
	{
		var scene = mGenderScene.GetGender();
		mFaceScene.SetGender(scene);
		mHairStyleScene.SetGender(scene);
		mNameScene.UpdateGender(scene);
		
		GameData.ActorParts ap = Singleton<UserStatus>.GetInstance().mActorParts;
		
		mSheet.is_male = scene == 0;
		if (mSheet.is_male)
		{
			mSheet.face = ap.maleFace[mFaceScene.GetFaceType()];
			mSheet.hair = ap.maleHair[mHairStyleScene.GetHairStyle()];
			
			// Reset ahead of time
			if (mUnlockedScene == Scene.Gender)
			{
				mSheet.eye = 0;
				mFaceScene.eyeColor = mSheet.eye;
			}
		}
		else
		{
			mSheet.face = ap.femaleFace[mFaceScene.GetFaceType()];
			mSheet.hair = ap.femaleHair[mHairStyleScene.GetHairStyle()];
			
			// Reset ahead of time
			if (mUnlockedScene == Scene.Gender)
			{
				mSheet.eye = mFaceScene.eyeColorMax;
				mFaceScene.eyeColor = mSheet.eye;
			}
		}
		
		// Update model
		UpdateModel();
	}
	
	/// <summary>
	/// Rebuilds the sheet from the current face and hair indices for the sheet's gender, plus the
	/// skin, eye and hair colour picks.
	/// </summary>
	private void UpdateChara()
	{
		GameData.ActorParts ap = Singleton<UserStatus>.GetInstance().mActorParts;
		
		if (mSheet.is_male == true)
		{
			mSheet.face = ap.maleFace[mFaceScene.GetFaceType()];
			mSheet.hair = ap.maleHair[mHairStyleScene.GetHairStyle()];
		}
		else
		{
			mSheet.face = ap.femaleFace[mFaceScene.GetFaceType()];
			mSheet.hair = ap.femaleHair[mHairStyleScene.GetHairStyle()];
		}
		
		mSheet.skin = mFaceScene.GetSkinColor();
		mSheet.eye = mFaceScene.eyeColor;
		mSheet.hair_color = mHairStyleScene.GetHairColor();
		
		// Update model
		UpdateModel();
	}
	#endregion
	
	#region request
	
	/// <summary>
	/// In edit mode, money below editCharaFlora opens the shortage window. Otherwise it asks for
	/// confirmation, and the confirmation sends the edit through UpdateActorCb. A new player sends
	/// the create request directly.
	/// </summary>
	private void EndOfSetup(GameObject go)
	{
		if (isEditMode)
		{
			var user = Singleton<UserStatus>.GetInstance();
			var win = MonoSingleton<CommonWindow>.GetInstance();
			
			if (user.playerState.money < user.playerHomePub.editCharaFlora)
			{
				win.Open("CmnErrShortMoney");
				return ;
			}
			win.Open("CharaCreationRetryFinishConf", UpdateActorCb);
		}
		else
		{
			MonoSingleton<RequestManager>.GetInstance().RequestOrderEntryNewActor
				(
					UserNActorCreatedCb,
					mNameScene.GetName(),
					mGenderScene.GetGender(),
					mSheet.face,
					mSheet.skin,
					mSheet.eye,
					mSheet.hair,
					mSheet.hair_color,
					true
				);			
		}
	}
	
	/// <summary>
	/// Sends the same fields as the create request but as an edit; both requests finish in
	/// UserNActorCreatedCb.
	/// </summary>
	private void UpdateActorCb()
	{
		MonoSingleton<RequestManager>.GetInstance().RequestOrderEditActor
				(
					UserNActorCreatedCb,
					mNameScene.GetName(),
					mGenderScene.GetGender(),
					mSheet.face,
					mSheet.skin,
					mSheet.eye,
					mSheet.hair,
					mSheet.hair_color,
					true
				);			
	}
	
	/// <summary>
	/// Sets SceneBase's shared size and rotation values to ease from the current scale and hub
	/// rotation toward a size of 1 and no rotation. Then it hides every scene, which triggers the
	/// blackout in LateUpdate.
	/// </summary>
	private void UserNActorCreatedCb()
	{
		SceneBase.spdOffset = 0.2f;
		SceneBase.tagSize = 1f;
		SceneBase.currSize = SceneBase.equipModelView.GetScale();
		SceneBase.currQuat = SceneBase.charaModelBase.localRotation;
		SceneBase.tagQuat = Quaternion.identity;
		
		for (int i = 0; i < (int)Scene.Max; i++)
		{
			mSceneBases[i].Hide();
		}
	}
	
	#endregion
}
