/*
 * Builds the clickable area icons for the currently selected world and plays their entrance
 * animations. SetData rebuilds everything from the player's area data: one frame per area, an
 * AreaIcon that drives each frame's appear animation, and tiled Trail sprites joining consecutive
 * area positions. It also picks at most one newly unlocked area, records it in local save data and
 * points FreshNewAreaAnim's rock, smoke and info panel at it. Update advances the icons and the
 * rock animation each frame, and the trails only fade in once all of these report that they are
 * done. ParticleAlphaModifier is a separate helper that scales a particle material's tint alpha.
 */
using System.Collections.Generic;
using System;
using Torvorio.Network.Data;
using UI.DungeonTitleUI;
using UnityEngine;

public class ParticleAlphaModifier : MonoBehaviour
{
    /// <summary>
    /// Init needs the object's renderer, so this works only where a renderer already exists.
    /// </summary>
    public ParticleAlphaModifier(GameObject go, float initAlpha = -1.0f)
    {
        Init(go, initAlpha);
    }
    // Called by Unity.
    void Awake()
    {
        Init(gameObject);
    }

    private Color mColor;
    private float mOrgAlpha;
    private Material mMat;

    /// <summary>
    /// Switches the material to Particles/Additive and records its tint colour and original alpha,
    /// which SetAlpha later scales; a shader that is already additive skips the caching step.
    /// </summary>
    public void Init(GameObject go, float initAlpha = -1.0f)
    {
        if (go.renderer.material.shader.name != "Particles/Additive")
        {
            go.renderer.material.shader = Shader.Find("Particles/Additive");
            mMat = go.renderer.sharedMaterial;
            mColor = mMat.GetColor("_TintColor");
            mOrgAlpha = mColor.a;
        }
        SetAlpha(initAlpha);
    }
    /// <summary>
    /// Sets the tint alpha to the original alpha times ratio, e.g. original 0.5 and ratio 0.4 give
    /// 0.2. A negative ratio, the default argument, means leave the alpha unchanged.
    /// </summary>
    public void SetAlpha(float ratio)
    {
        if (ratio < 0)
        {
            return;
        }
        if (mMat != null)
        {
            mColor.a = mOrgAlpha * ratio;
            mMat.SetColor("_TintColor", mColor);
        }
    }

    public static ParticleAlphaModifier Get(Transform tran, float initAlpha = -1.0f)
    {
        return ParticleAlphaModifier.Get(tran.gameObject, initAlpha);
    }
    /// <summary>
    /// Reuses the component already on the object or adds one, so repeated calls never stack
    /// components; it then applies initAlpha.
    /// </summary>
    public static ParticleAlphaModifier Get(GameObject go, float initAlpha = -1.0f)
    {
        var pam = go.GetComponent<ParticleAlphaModifier>();
        if (pam == null)
        {
            pam = go.AddComponent<ParticleAlphaModifier>();
        }
        pam.SetAlpha(initAlpha);
        return pam;
    }
}

public class MapAreaList : MonoBhvEx
{
    public GameObject m_prefab;
    /// <summary>
    /// Holds the area id of the clicked frame, or -1 when nothing is selected; MapAreaSel reads and
    /// writes it directly.
    /// </summary>
    public int selectedId
    {
        get { return m_selectedId; }
        set { m_selectedId = value; }
    }
	
	private int m_selectedId = -1;
    private Transform m_trListRoot;
    private FreshNewAreaAnim mFreshNewAreaAnim;
    private GameObject[] m_areas = null;
	private UITexture[] m_icons = null;
    private TextureAssetCallBack[] m_iconCallBacks = null;
    private AreaIcon[] mAreaIcon = null;
    private TweenAlpha m_endAnim = null;
    private MapWorldList m_worldList = null;
    private TrailPrefab mTrailPrefab;
    private List<Trail> mTrails;
    private CustomEase.EaseVal mTrailEv;
    private float areaIconDiameter = 128.0f;
    /// <summary>
    /// Index into SetData's area list of the area whose unlock animation is playing, or -1 for
    /// none; MapAreaSel.SetBeginPos uses it to scroll the map.
    /// </summary>
    private int mNewestAreaIdx = -1;

    /// <summary>
    /// Click handler set up by AddFrame; obj is the area id boxed there, so the cast expects an
    /// int.
    /// </summary>
    private void SetSelectedId(GameObject go, object obj)
    {
        KeyboardGamepad.DisableTillNextView();

        m_selectedId = (int)obj;
    }

    /// <summary>
    /// Clears the selection and drops the end fade, so SetEnd can build a new fade next time; it
    /// does nothing before the first SetData.
    /// </summary>
    public void ResetData()
    {
        if (m_areas != null)
        {
            m_selectedId = -1;
            Destroy(m_endAnim);
        }        
    }

    #region MonoBhvEx
    protected override void LateInit()
    {
        mTrailPrefab = new TrailPrefab(ArpgExtensions.BrutalFind(gameObject, "Trail"));
        mTrails = new List<Trail>();
        mTrailEv = new CustomEase.EaseVal(0.0f);

        // The map selection root sits three levels above this list, and the world list, info base
        // and world list colliders are all found from there.
        var mapSelTran = transform.parent.parent.parent;
        m_worldList = ArpgExtensions.BrutalFind(mapSelTran, "WorldSel/MapWorldList").GetComponent<MapWorldList>();
        m_worldList.Init();
        m_trListRoot = this.transform;
        mFreshNewAreaAnim = new FreshNewAreaAnim(
            ArpgExtensions.BrutalFind(mapSelTran, "WorldSel/InforBase"),
            ArpgExtensions.BrutalFind(GameObject.Find("SystemPanel").transform, "NewAreaTouchBlock"),
            ArpgExtensions.BrutalFind(this.transform, "Rock"),
            ArpgExtensions.BrutalFind(mapSelTran, "WorldSel/MapWorldList"));

        // Removes the frame placeholder that sits under the list root, so only frames made from
        // the prefab remain.
        if (m_trListRoot.Find("MapAreaFrame") != null)
        {
            Destroy(ArpgExtensions.SafeFind(m_trListRoot, "MapAreaFrame").gameObject);
        }
    }

    /// <summary>
    /// Marks each pending icon texture load as stopped before it destroys that icon and its frame,
    /// then removes the trail sprites.
    /// </summary>
    protected override void UnLateInit()
    {
        if (m_areas != null)
        {
            for (int i = 0; i < m_areas.Length; i++)
            {
                m_iconCallBacks[i].stop = true;
                m_iconCallBacks[i] = null;
				Destroy(m_icons[i]);
                Destroy(m_areas[i]);
            }
        }
        for (int i = 0, max = mTrails.Count; i < max; ++i)
        {
            mTrails[i].Uninit();
        }
        mTrails.Clear();
    }
    #endregion

    /// <summary>
    /// finished becomes true only when every area icon and the rock animation report no more work.
    /// Only then does the trail alpha ease advance, so the trails fade in after the icons. Before
    /// the first SetData, mAreaIcon is null and the trails stay hidden.
    /// </summary>
    void Update()
    {
        var finished = true;
        if (mAreaIcon != null)
        {
            for (int i = 0, max = mAreaIcon.Length; i < max; ++i)
            {
                if (mAreaIcon[i].Step())
                {
                    finished = false;
                }
            }
        }
        else
        {
            finished = false;
        }
        if (mFreshNewAreaAnim.Step())
        {
            finished = false;
        }
        if (finished)
        {
            if (mTrailEv.Step())
            {
                var a = mTrailEv.Get();
                for (int i = 0, max = mTrails.Count; i < max; ++i)
                {
                    mTrails[i].alpha = a;
                }
                finished = false;
                // Memory is cleared once, on the frame the trail fade reaches full alpha.
                if (a == 1.0f)
                {
                    Utility.ClearMemory();
                }
            }
        }
    }

    public int newestAreaIdx { get { return this.mNewestAreaIdx; } }

    /// <summary>
    /// Clearing the previous frames, icons and trails first lets this be called again when the
    /// world changes without leaking objects or gamepad colliders.
    /// </summary>
    public void SetData()
    {
        SecureInit();
        mFreshNewAreaAnim.HideRock();

        if (m_areas != null)
        {
            for (int i = 0; i < m_areas.Length; i++)
            {
                m_iconCallBacks[i].stop = true;
                m_iconCallBacks[i] = null;
                Destroy(m_icons[i]);
                Destroy(m_areas[i]);
            }
        }
        int cnt = Singleton<UserStatus>.GetInstance().playerAreas[m_worldList.selectedId].Count;

        m_areas = new GameObject[cnt];
        m_icons = new UITexture[cnt];
        m_iconCallBacks = new TextureAssetCallBack[cnt];

        if (mAreaIcon != null)
        {
            for (int i = 0, max = mAreaIcon.Length; i < max; ++i)
            {
                mAreaIcon[i].Uninit();
                mAreaIcon[i] = null;
            }
        }
        mAreaIcon = new AreaIcon[cnt];

        for (int i = 0, max = mTrails.Count; i < max; ++i)
        {
            mTrails[i].Uninit();
        }
        mTrails.Clear();

        // The area order comes from the dictionary's Values. Frames, poses, trails and
        // MapAreaSel.SetBeginPos all index this same order.
        var worldAreas = new List<Quest.Area>(Singleton<UserStatus>.GetInstance().playerAreas[m_worldList.selectedId].Values);

        // A saved newest id of 0 means nothing has been recorded yet. The first matching area is
        // still saved, but no unlock animation plays for it.
        var newestAreaId = Singleton<LocalSaveData>.GetInstance().m_newestAreaId;
        var skipNewAreaFlag = newestAreaId == 0;
        {
            var worldIdWorldAreas = worldAreas.Count;
            var bFound = false;
            for (int idx = 0; idx < worldIdWorldAreas; ++idx)
            {
                var indArea = worldAreas[idx];
                var areaId = Quest.GetDungeonStdId(indArea.worldId, indArea.id, 0);

                // An area counts as newly unlocked only if it is new, is the next target and has a
                // standard id above the saved one. Saving that id keeps the animation from
                // replaying on later visits.
                if (!(indArea.isNew &&
                        indArea.isNext &&
                        newestAreaId < areaId))
                {
                    continue;
                }

                // For this specific area id the area is recorded, but its unlock animation is
                // suppressed.
                if (areaId == 1010100)
                {
                    skipNewAreaFlag = true;
                }
                bFound = true;
                mNewestAreaIdx = idx;
                Singleton<LocalSaveData>.GetInstance().m_newestAreaId = areaId;
                Singleton<LocalSaveData>.GetInstance().Save();
                break;

            }

            if (skipNewAreaFlag)
            {
                bFound = false;
            }

            if (!bFound)
            {
                mNewestAreaIdx = -1;
            }

        }
	
        List<Vector3> poses = new List<Vector3>();
	Quest.Area area;
        for (var i = 0; i < cnt; i++)
        {
            area = worldAreas[i];
            AddFrame(i, area, ref poses, mNewestAreaIdx);
        }
        // Only consecutive areas are joined, so n areas give n-1 trails; zero or one area gives
        // none.
        for (var i = 0; i < cnt; i++)
        {
            if (i + 1 != cnt)
            {
                mTrails.Add(new Trail(mTrailPrefab, poses[i], poses[i + 1], areaIconDiameter));
            }
        }
        // Starts the trail fade from 0 to 1 over 0.3; Update holds it back until the icons finish.
        mTrailEv.FromTo(0.0f, 1.0f, 0.3f);

        SetBeginAnim();
    }

    /// <summary>
    /// Creates one frame at the area's map position, wires the click handler to the area id, starts
    /// the icon texture load and sets up its flags. The frame starts inactive, and its AreaIcon
    /// drives the appearance.
    /// </summary>
    private void AddFrame(int idx, Quest.Area _area, ref List<Vector3> poses, int newestAreaIdx)
    {
        GameObject o = Instantiate(m_prefab) as GameObject;
        o.transform.parent = m_trListRoot;
        o.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        o.transform.localPosition = new Vector3(_area.posX, _area.posY, 0.0f);

        m_areas[idx] = o;
        MapAreaTarget mat = o.transform.GetSafeComponent<MapAreaTarget>();
        // The prefab's MapAreaTarget component is removed, so the click is handled only through
        // the EventListener set up below.
        Destroy(mat);

        EventListener el = EventListener.Get(o);
        el.mOnClickObj = this.SetSelectedId;
        el.mObj = _area.id;

        ArpgExtensions.SafeFind(o.transform, "ClearFlag").gameObject.SetActive(_area.isClear);

        var nextFlagTran = ArpgExtensions.SafeFind(o.transform, "NextFlag");
        nextFlagTran.gameObject.SetActive(false);

        var newFlagTran = ArpgExtensions.SafeFind(o.transform, "NewFlag");
        newFlagTran.gameObject.SetActive(false);

        var compFlagTran = ArpgExtensions.SafeFind(o.transform, "CompleteFlag");
        compFlagTran.gameObject.SetActive(false);

        m_icons[idx] = ArpgExtensions.SafeFind(o.transform, "Icon").GetSafeComponent<UITexture>();
        m_iconCallBacks[idx] = new TextureAssetCallBack(ref m_icons[idx], string.Empty, "Map/" + _area.fileIcon + ".png");

        o.SetActive(false);

        // The complete flag takes precedence: a completed area never shows the new flag here.
        if (_area.isComp)
        {
            compFlagTran.gameObject.SetActive(_area.isComp);
        }
        else
        {
            if (_area.isNew)
            {
                newFlagTran.gameObject.SetActive(_area.isNew);
            }
        }

        // Only the newest area gets the rock and info panel, plus a smoke callback that its
        // AreaIcon fires partway through the set-out animation.
        var isNewestArea = idx == newestAreaIdx;
        RequestManager.RequestCb showSmoke = null;
        if (isNewestArea)
        {
            mFreshNewAreaAnim.ShowRock(o.transform.localPosition, _area.title);
            showSmoke = mFreshNewAreaAnim.ShowSmoke;
        }
        // The next and new flags are passed only when the area has that state, and TheFlag ignores
        // a null transform.
        mAreaIcon[idx] = new AreaIcon(
            o,
            _area.isNext ? nextFlagTran : null,
            _area.isNew ? newFlagTran : null,
            showSmoke);

        poses.Add(new Vector3(_area.posX, _area.posY));
    }

    #region AreaIcon
    /// <summary>
    /// Sequences one frame's appearance. The first Step starts the set-out button animation, later
    /// Steps run it to the end, and only then do the flags drop in. The frame's collider is
    /// registered with the area selection gamepad view until Uninit.
    /// </summary>
    class AreaIcon
    {
        private AdvSetOutBtn mAdvSetOut = null;

        private TheFlag mNextFlag = null;
        private TheFlag mNewFlag = null;

        private Collider cachedCollider = null;

        private RequestManager.RequestCb mShowSmokeCb;

        public AreaIcon(GameObject go, Transform nextFlag, Transform newFlag, RequestManager.RequestCb showSmokeCb)
        {
            this.mShowSmokeCb = showSmokeCb;

            // The third argument is true only for the newest area, which is the only frame given a
            // smoke callback.
            mAdvSetOut = new AdvSetOutBtn(go.transform, false, showSmokeCb != null);

            mNextFlag = new TheFlag(nextFlag, spd, 50.0f, new CustomEase.EaseVal.EaseEq(CustomEase.EaseFunc.BackOutDramatic));
            // The new flag waits one extra spd (0.5) when a next flag exists, so the flags appear
            // one after the other: next at 0.5, new at 1.0.
            mNewFlag = new TheFlag(newFlag, spd + (nextFlag != null ? spd : 0.0f), 50.0f, new CustomEase.EaseVal.EaseEq(CustomEase.EaseFunc.BackOutDramatic));

            cachedCollider = go.collider;
            KeyboardGamepad.AddCollider(KeyboardGamepad.ViewIds.MAP_AREA_SEL_START, cachedCollider);
        }

        private static float spd = 0.5f;

        public void Uninit()
        {
            KeyboardGamepad.RemoveCollider(KeyboardGamepad.ViewIds.MAP_AREA_SEL_START, cachedCollider);
            cachedCollider = null;
            mNextFlag = null;
            mNewFlag = null;
        }

        private bool mAbIsReady = false;
        /// <summary>
        /// Returns true while the set-out animation is still running, which holds back the trail
        /// fade in Update. The flags' own results are ignored, so they can still be moving after
        /// this returns false.
        /// </summary>
        public bool Step()
        {
            if (!mAbIsReady)
            {
                // A frame that is also scaling gets 0.6 instead of 0.3 for the second parameter.
                mAdvSetOut.Show(0.5f, mAdvSetOut.isDoingScale ? 0.6f : 0.3f);
                mAbIsReady = true;

                return true;
            }
            else if (mAdvSetOut.Step())
            {
                // The smoke fires once, when set-out progress passes 0.7; clearing the callback
                // stops it from firing again.
                if (0.7f < mAdvSetOut.progress && mShowSmokeCb != null)
                {
                    mShowSmokeCb();
                    mShowSmokeCb = null;
                }

                return true; 
            }

            mNextFlag.Step();
            mNewFlag.Step();

            return false;
        }

        /// <summary>
        /// Makes a flag slide up from showDist below its resting y while fading in. The flag's own
        /// UITweeners are switched off until it is fully visible, so they do not fight the slide.
        /// </summary>
        class TheFlag
        {
            private UITweener[] mTweens = null;
            private Vector3 mPos;
            private Transform mTran = null;
            private CustomEase.EaseVal mPosEv;
            private UIWidget mWdg;

            public TheFlag(Transform tran, float delay = 0.0f, float showDist = 60.0f, CustomEase.EaseVal.EaseEq eq = null)
            {
                if (tran == null)
                {
                    // A null transform leaves mTran null, and Step then returns false at once.
                    return;
                }
                mTran = tran;
                mTweens = tran.GetComponents<UITweener>();
                for (int i = 0, max = mTweens.Length; i < max; ++i)
                {
                    mTweens[i].enabled = false;
                }
                mPos = tran.localPosition;
                // The ease starts showDist below the resting y, e.g. 50 below y=10 gives -40, and
                // moves back up over spd seconds after the delay.
                mPosEv = new CustomEase.EaseVal(mPos.y - showDist);
                mPosEv.To(mPos.y, AreaIcon.spd, eq);
                mPosEv.pause = delay;
                mPos.y = mPosEv.Get();
                tran.localPosition = mPos;
                mWdg = tran.GetComponent<UIWidget>();
                mWdg.alpha = 0.0f;
                tran.gameObject.SetActive(true);
            }

            public bool Step()
            {
                if (mTran == null)
                {
                    return false;
                }
                if (mPosEv.Step())
                {
                    mPos.y = mPosEv.Get();
                    mTran.localPosition = mPos;
                    // Alpha follows the ease's progress, so the flag is fully opaque exactly when
                    // it reaches its resting height, and that is when its tweens are turned back
                    // on.
                    var dirProgress = mPosEv.GetDirectionalProgress();
                    mWdg.alpha = dirProgress;
                    if (mWdg.alpha == 1.0f)
                    {
                        for (int i = 0, max = mTweens.Length; i < max; ++i)
                        {
                            mTweens[i].enabled = true;
                        }
                    }
                    return true;
                }
                return false;
            }
        }
    }
    #endregion

    #region Trail
    /// <summary>
    /// A tiled sprite stretched between two area centres, rotated to match the line and placed at
    /// its midpoint.
    /// </summary>
    class Trail
    {
        private GameObject mGo;
        private UIWidget mWgt;

        public Trail(TrailPrefab prefab, Vector3 from, Vector3 to, float areaIconDiameter)
        {
            var o = prefab.GenPrefab();
            var tran = o.transform;
            mGo = o;
            var uiSprite = o.GetComponent<UISprite>();
            // The icon diameter is subtracted, and the length is cut to whole tiles. For example,
            // from (0,0) to (300,400) gives 500-128=372; with a tile width of 20 that is 18 tiles.
            // The width is divided by scale 0.2 to give 1800 in unscaled units, because the sprite
            // itself is scaled by 0.2.
            var length = Vector3.Distance(from, to) - areaIconDiameter;
            var num = (int)(length / prefab.width);
            uiSprite.width = (int)(prefab.width * num / prefab.scale);
            var lineDir = to - from;
            // 90 minus atan2(x, y) is the line's angle from the +x axis: for (300,400) it is
            // 90-36.87 = 53.13 degrees.
            var angleBetweenLineAndZeroDegree = 90 - Mathf.Atan2(lineDir.x, lineDir.y) * Mathf.Rad2Deg;
            tran.localRotation = Quaternion.Euler(0, 0, angleBetweenLineAndZeroDegree);
            tran.localPosition = from + lineDir / 2;

            mWgt = o.GetComponent<UIWidget>();
            mWgt.alpha = 0.0f;
        }

        public void Uninit()
        {
            Destroy(mGo);
        }

        public float alpha { set { mWgt.alpha = value; } }
    }
    #endregion

    #region TrailPrefab

    /// <summary>
    /// Wraps the hidden template trail. It switches the sprite to tiled, scales it by mScale and
    /// stores the scaled tile size that Trail uses to count tiles.
    /// </summary>
    class TrailPrefab
    {
        private GameObject mGo;
        private int mWidth;
        private int mHeight;
        private float mScale = 0.2f;

        public TrailPrefab(GameObject go)
        {
            mGo = go;
            mGo.SetActive(false);
            var uiSprite = go.GetComponent<UISprite>();
            mWidth = uiSprite.width;
            mHeight = uiSprite.height;
            uiSprite.type = UIBasicSprite.Type.Tiled;
            mWidth = (int)(mWidth * mScale);
            mHeight = (int)(mHeight * mScale);
            mGo.transform.localScale = new Vector3(mScale, mScale, 1.0f);
        }

        public int width { get { return mWidth; } }
        public int height { get { return mHeight; } }
        public float scale { get { return mScale; } }

        /// <summary>
        /// Each copy is parented beside the template and activated, while the template itself stays
        /// inactive.
        /// </summary>
        public GameObject GenPrefab()
        {
            var o = Instantiate(mGo) as GameObject;
            var tran = o.transform;
            tran.parent = mGo.transform.parent;
            tran.localScale = new Vector3(mScale, mScale, 1.0f);
            o.SetActive(true);
            return o;
        }
    }
    #endregion

    void SetBeginAnim()
    {

    }
    void SetEndAnim()
    {
        SetTweenAlpha(gameObject, ref m_endAnim, 1.0f, 0.0f, 0.5f, UITweener.Method.EaseIn);
    }
    /// <summary>
    /// Runs only while active and while no end fade exists. When the 0.5 fade ends, it calls
    /// EventSetActiveFalse by name, so renaming that method breaks the hide.
    /// </summary>
    public void SetEnd()
    {
        if ((!gameObject.activeSelf) ||
            m_endAnim)
        {
            return;
        }
        SetEndAnim();
        m_endAnim.onFinished.Add(new EventDelegate(this, "EventSetActiveFalse"));
    }
    public void EventSetActiveFalse()
    {
        Dorbetor.Log.i(name + ": Set Active false.");
        Destroy(m_endAnim);
        gameObject.SetActive(false);
    }

    #region FreshNewAreaAnim
    /// <summary>
    /// Plays the unlock effect for the newest area: the rock and smoke particles at the area, an
    /// info label with its title and a touch blocker. At the halfway time, input comes back; at the
    /// end time, the effect is hidden. A time of 0 means that stage has already run.
    /// </summary>
    class FreshNewAreaAnim
    {
        private GameObject mInforBaseGo;
        private GameObject mTouchBlockGo;
        private GameObject mRockNSmoleGo;
        private Transform mMapWorldListTran;

        private UILabel mAreaInfo;

        private float mAnimEndTime;
        private float mAnimHalfEndTime;

        private GameObject mSmokeGo;

        public FreshNewAreaAnim(Transform inforBaseTran, Transform touchBlockTran, Transform rockNSmoleTran, Transform mapWorldListTran)
        {
            this.mMapWorldListTran = mapWorldListTran;
            mInforBaseGo = inforBaseTran.gameObject;
            mInforBaseGo.SetActive(false);
            mTouchBlockGo = touchBlockTran.gameObject;
            mTouchBlockGo.SetActive(false);
            mRockNSmoleGo = rockNSmoleTran.gameObject;
            mRockNSmoleGo.SetActive(false);
            mAreaInfo = inforBaseTran.BrutalFind("Lbl").GetComponent<UILabel>();

            mSmokeGo = rockNSmoleTran.BrutalFind("Smoke").gameObject;
            mSmokeGo.SetActive(true);
        }

        public void HideRock()
        {
            mInforBaseGo.SetActive(false);
            mTouchBlockGo.SetActive(false);
            mRockNSmoleGo.SetActive(false);
        }

        /// <summary>
        /// Does nothing while the info base is already showing; HideRock in SetData resets it.
        /// </summary>
        public void ShowRock(Vector3 locPos, string areaName)
        {
            if (mInforBaseGo.activeSelf)
            {
                return;
            }

            mInforBaseGo.SetActive(true);
            mTouchBlockGo.SetActive(true);
            mRockNSmoleGo.SetActive(true);

            mAreaInfo.text = areaName;

            mRockNSmoleGo.transform.localPosition = locPos;
            // The effect lasts as long as the longest particle duration plus start delay, or the
            // info animation clip if that is longer. For example, particles of 2.0+0.5 and a 1.8
            // clip give 2.5, with the halfway point 1.25 after the start.
            float particleLife = 0.0f;
            var particles = mRockNSmoleGo.GetComponentsInChildren<ParticleSystem>();
            foreach (var particle in particles)
            {
                particle.Clear();
                particle.Play();
                if (particleLife < (particle.duration + particle.startDelay))
                {
                    particleLife = particle.duration + particle.startDelay;
                }
            }
            if (particleLife < mInforBaseGo.animation.clip.length)
            {
                particleLife = mInforBaseGo.animation.clip.length;
            }
            if (mInforBaseGo.animation.isPlaying)
            {
                mInforBaseGo.animation.Rewind();
            }
            mInforBaseGo.transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);
            mInforBaseGo.GetComponent<UIWidget>().alpha = 0.0f;
            mInforBaseGo.animation.Play();
            // Anchors update every frame while the info base animates; Step sets them back to
            // OnStart at the halfway point.
            mInforBaseGo.GetComponent<UIWidget>().updateAnchors = UIRect.AnchorUpdate.OnUpdate ;
            mAnimEndTime = Time.time + particleLife;
            mAnimHalfEndTime = Time.time + particleLife / 2.0f;
            // World list colliders stay disabled until the halfway point of the effect, so the
            // world cannot be changed during it.
            var mapWorldSelColliders = mMapWorldListTran.GetComponentsInChildren<BoxCollider>();
            for (var i = 0; i < mapWorldSelColliders.Length; ++i)
            {
                mapWorldSelColliders[i].enabled = false;
            }
            SoundManager.GetInstance().PlayOneShot("Sound/SeMenu/menu_area_op01", 1.0f, 1.0f);
            // The smoke is hidden here and shown by AreaIcon through ShowSmoke once set-out
            // progress passes 0.7.
            mSmokeGo.SetActive(false);
        }

        public void ShowSmoke()
        {
            this.mSmokeGo.SetActive(true);
        }

        /// <summary>
        /// Returns true only on the frame that a stage fires; MapAreaList.Update treats that as not
        /// yet finished.
        /// </summary>
        public bool Step()
        {
            if ((0.0f < mAnimHalfEndTime) &&
                (mAnimHalfEndTime < Time.time))
            {
                mInforBaseGo.GetComponent<UIWidget>().updateAnchors = UIRect.AnchorUpdate.OnStart;
                mAnimHalfEndTime = 0.0f;
                mTouchBlockGo.SetActive(false);

                var mapWorldSelColliders = mMapWorldListTran.GetComponentsInChildren<BoxCollider>();
                for (var i = 0; i < mapWorldSelColliders.Length; ++i)
                {
                    mapWorldSelColliders[i].enabled = true;
                }
                return true;
            }
            else if ((0.0f < mAnimEndTime) &&
                     (mAnimEndTime < Time.time))
            {
                mInforBaseGo.SetActive(false);
                mRockNSmoleGo.SetActive(false);
                mAnimEndTime = 0.0f;
                return true;
            }
            return false;
        }
    }
    #endregion
}
