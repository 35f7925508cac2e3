/*
 * Builds a character GameObject from equipment, face, hair, skin and eye ids by loading asset
 * bundle parts and assembling them in stages. create either takes an OrderSheet directly or first
 * fetches one from the server. A Workspace then resolves the ids through the static maps filled by
 * initBaseData and chains four stages, each started by the end callback of the previous stage's
 * parts: base models, texture-only parts, skin merge with shadow and weapons, then cloth bones and
 * animations. A Controller shared with the caller lets abort stop pending loads and tear down the
 * work object.
 */
using System.Collections.Generic;
using UnityEngine;
public class FittingRoom
{
    /// <summary>
    /// Keyed by model id and replaced wholesale by initBaseData; the Workspace constructor reads
    /// all three maps without a null check, so each initBaseData overload must run before any
    /// create.
    /// </summary>
    static private Dictionary<int, SSvEquipModel> EquipModelMap;
    static private Dictionary<int, SSvFaceModel> FaceModelMap;
    static private Dictionary<int, SSvHairModel> HairModelMap;
    /// <summary>
    /// Kept between 30 and 120: addTimeout adds 10 up to the cap and subTimeout removes 5 down to
    /// the floor, so from 30 three adds give 60 and thirteen adds would give 160 but stop at 120.
    /// </summary>
    static private int Timeout = 30;

    #region Object生成

    /// <summary>
    /// Builds directly from a known sheet. name and cb are set before run because run can call cb
    /// synchronously, for example with DATA_ERROR when the weapon has no animation. The returned
    /// Controller lets the caller abort later.
    /// </summary>
    static public Controller create(string in_name, OrderSheet sheet, createCallback cb)
    {
        Controller ctrl = new Controller();
        Workspace ws = new Workspace(sheet, ctrl);
        ws.name = in_name;
        ws.cb = cb;
        ws.run();
        return ctrl;
    }
    /// <summary>
    /// Returns the Controller at once, before the server answers, so the caller can abort while the
    /// request is in flight; an abort before the response suppresses both the build and the error
    /// callback.
    /// </summary>
    static public Controller create(string in_name, int user_id, bool is_npc, createCallback cb, bool is_ghost)
    {
        Controller ctrl = new Controller();

        ServerComm.Request<ActorModelResponse>(ActorModelRequest.Create(user_id, is_npc ? 1 : 0, is_ghost ? 1 : 0),
            delegate(ActorModelResponse res)
            {
                // Aborted while waiting: the response is dropped and no Workspace or callback is
                // made.
                if (ctrl.isAbort) return;
                OrderSheet sheet = new OrderSheet();
                // Gender 0 is male; the Workspace constructor turns is_male back into gender byte
                // 0 for male and 1 for female.
                sheet.is_male = (res.gender == 0);
                sheet.skin = res.skin;
                sheet.face = res.face;
                sheet.eye = res.eye;
                sheet.hair = res.hair;
                sheet.hair_color = res.hair_color;
                // The response names armor and helm, which feed the sheet's costume and head_gear
                // ids.
                sheet.costume = res.armor;
                sheet.head_gear = res.helm;
                sheet.weapon = res.weapon;
                Workspace ws = new Workspace(sheet, ctrl);
                ws.name = in_name;
                ws.cb = cb;
                ws.run();
            },
            delegate(ServerWebResponse res)
            {
                // When aborted the error is swallowed without calling cb; otherwise the caller
                // gets DATA_ERROR with a null object, and the bool goes back to ServerComm.
                if (ctrl.isAbort) return true;
                cb(ResMes.DATA_ERROR, null);
                return false;
            },
            null
        );
        return ctrl;
    }
    #endregion

    #region ヘルパー関数

    /// <summary>
    /// Objects are marked DontDestroyOnLoad so a build still loading survives a scene change.
    /// </summary>
    static private GameObject createGameObject(string name = null)
    {
        GameObject obj = null;
        if (name == null)
        {
            obj = new GameObject();
        }
        else
        {
            obj = new GameObject(name);
        }
        GameObject.DontDestroyOnLoad(obj);
        return obj;
    }
    /// <summary>
    /// Clones a loaded asset and parks it under a shared holder named "work", creating that holder
    /// if GameObject.Find does not return one.
    /// </summary>
    static private GameObject instantiateGameObject(UnityEngine.Object obj)
    {
        GameObject work = GameObject.Instantiate(obj) as GameObject;
        GameObject.DontDestroyOnLoad(work);

        GameObject buffworks = GameObject.Find("work");
        if (buffworks == null)
        {
            buffworks = new GameObject("work");
            // The holder sits at y -999, so every clone placed at its local origin below starts
            // out of view.
            buffworks.transform.localPosition = new Vector3(0f, -999f, 0f);
            GameObject.DontDestroyOnLoad(buffworks);
        }
        // Parenting first, then zeroing the local position, puts the clone exactly at the holder's
        // position.
        work.transform.parent = buffworks.transform;
        work.transform.localPosition = Vector3.zero;
        return work;
    }
    /// <summary>
    /// Sets _MainTex on the first material of the first SkinnedMeshRenderer that has any material,
    /// including inactive children; MeshRenderers are tried only when no skinned renderer had a
    /// material.
    /// </summary>
    static private void setTextureWeapon(GameObject obj, Texture tex)
    {
        Renderer[] render_list = obj.GetComponentsInChildren<SkinnedMeshRenderer>(true);
        foreach (Renderer render in render_list)
        {
            foreach (Material material in render.materials)
            {
                material.SetTexture("_MainTex", tex);
                // Returning inside the inner loop means only one material in the whole hierarchy
                // is ever changed.
                return;
            }
        }
        render_list = obj.GetComponentsInChildren<MeshRenderer>(true);
        foreach (Renderer render in render_list)
        {
            foreach (Material material in render.materials)
            {
                material.SetTexture("_MainTex", tex);
                return;
            }
        }
    }
    /// <summary>
    /// Applies the texture to the first material whose name contains nhead, searching skinned
    /// renderers before plain mesh renderers; if no material name matches, nothing changes.
    /// BaseParts passes fragments such as "bod" or "eye".
    /// </summary>
    static private void setTexture(GameObject obj, Texture tex, string nhead)
    {
        Renderer[] render_list = obj.GetComponentsInChildren<SkinnedMeshRenderer>(true);
        foreach (Renderer render in render_list)
        {
            foreach (Material material in render.materials)
            {
                if (material.name.IndexOf(nhead) > -1)
                {
                    material.SetTexture("_MainTex", tex);
                    return;
                }
            }
        }
        render_list = obj.GetComponentsInChildren<MeshRenderer>(true);
        foreach (Renderer render in render_list)
        {
            foreach (Material material in render.materials)
            {
                if (material.name.IndexOf(nhead) > -1)
                {
                    material.SetTexture("_MainTex", tex);
                    return;
                }
            }
        }
    }
    /// <summary>
    /// Returns the first transform, in GetComponentsInChildren order and including inactive ones
    /// and root itself, whose name equals name exactly, or null when none matches.
    /// </summary>
    static private Transform findTransform(GameObject root, string name)
    {
        Transform[] tlist = root.GetComponentsInChildren<Transform>(true);
        foreach (Transform temp in tlist)
        {
            if (temp.name == name) return temp;
        }
        return null;
    }

    /// <summary>
    /// Assigning Transform.parent keeps the world pose, so with keepLocal the old local position,
    /// rotation and scale are re-applied to keep the same offset relative to the new parent. Only
    /// the keepLocal branch tolerates a null parent, because the other branch dereferences it.
    /// </summary>
    static private void SetParent(GameObject parent, GameObject child, bool keepLocal)
    {
        if (keepLocal == true)
        {
            Transform transform = child.transform;

            Vector3 pos = transform.localPosition;
            Vector3 scale = transform.localScale;
            Quaternion rot = transform.localRotation;
            if (parent != null)
            {
                transform.parent = parent.transform;
            }
            transform.localRotation = rot;
            transform.localScale = scale;
            transform.localPosition = pos;
        }
        else
        {
            child.transform.parent = parent.transform;
        }
    }
    /// <summary>
    /// Same as the GameObject overload but with no null check on parent.
    /// </summary>
    static private void SetParent(Transform parent, Transform child, bool keepLocal)
    {
        if (keepLocal == true)
        {
            Vector3 pos = child.localPosition;
            Vector3 scale = child.localScale;
            Quaternion rot = child.localRotation;
            child.parent = parent;
            child.localRotation = rot;
            child.localScale = scale;
            child.localPosition = pos;
        }
        else
        {
            child.parent = parent;
        }
    }
    #endregion

    #region タイムアウト処理

    /// <summary>
    /// Raises the timeout by 10 with a ceiling of 120.
    /// </summary>
    static private void addTimeout()
    {
        Timeout += 10;
        if (Timeout > 120) Timeout = 120;
    }
    /// <summary>
    /// Lowers the timeout by 5 with a floor of 30.
    /// </summary>
    static private void subTimeout()
    {
        Timeout -= 5;
        if (Timeout < 30) Timeout = 30;
    }
    #endregion

    #region インナークラス定義

    /// <summary>
    /// Each call discards the previous map. Dictionary.Add throws on a repeated id, leaving the map
    /// filled only up to that entry.
    /// </summary>
    static public void initBaseData(SSvEquipModel[] list)
    {
        EquipModelMap = new Dictionary<int, SSvEquipModel>();
        foreach (SSvEquipModel model in list)
        {
            EquipModelMap.Add(model.id, model);
        }
    }

    static public void initBaseData(SSvFaceModel[] list)
    {
        FaceModelMap = new Dictionary<int, SSvFaceModel>();
        foreach (SSvFaceModel model in list)
        {
            FaceModelMap.Add(model.id, model);
        }
    }

    static public void initBaseData(SSvHairModel[] list)
    {
        HairModelMap = new Dictionary<int, SSvHairModel>();
        foreach (SSvHairModel model in list)
        {
            HairModelMap.Add(model.id, model);
        }
    }

    /// <summary>
    /// Ids for one character. Skin and eye must lie in 0 to 5 and hair_color in 0 to 7, otherwise
    /// the Workspace drops the matching part.
    /// </summary>
    public class OrderSheet
    {
        public bool is_male = true;
        public int skin;
        public int face;
        public int eye;
        public int hair;
        public int hair_color;
        public int costume;
        public int weapon;
        public int head_gear;
        public bool no_cache;

        public OrderSheet()
        { }

        /// <summary>
        /// Joins nine fields with '|' in the order gender, skin, face, eye, hair, hair_color,
        /// costume, weapon, head_gear, leaving out no_cache; a male with skin 2 and every other id
        /// 0 gives "1|2|0|0|0|0|0|0|0".
        /// </summary>
        public string hash()
        {
            return string.Format("{0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}|{8}",
                is_male ? 1 : 0, skin, face, eye, hair, hair_color, costume, weapon, head_gear);
        }
    }
    /// <summary>
    /// One-way abort flag shared by the caller, the Workspace and its parts; once set it is never
    /// cleared.
    /// </summary>
    public class Controller
    {
        private bool m_abort = false;

        public Controller()
        { }
        public void abort()
        {
            m_abort = true;
        }
        public bool isAbort
        {
            get { return m_abort; }
        }
    }
    /// <summary>
    /// Loads an optional model prefab and an optional texture from "Equip/", waits until every
    /// requested asset has arrived, calls the subclass merge once, then fires the end callback.
    /// Subclasses choose the assets by setting mdl and tex.
    /// </summary>
    public abstract class Parts
    {
        /// <summary>
        /// Guards mergeOuter so that two load callbacks arriving together cannot merge twice.
        /// </summary>
        private object mKey = new object();
        protected string mdl = null;
        protected string tex = null;
        /// <summary>
        /// Set through stop; blocks both the load callbacks and the merge.
        /// </summary>
        protected bool mStop = false;
        protected Controller mCtrl = null;

        protected GameObject mParent = null;
        protected GameObject mModel = null;
        protected Texture mTexture = null;
        private endMerge mEndMerge = null;
        /// <summary>
        /// True once merge has run; read by the Workspace through is_end to decide whether a stage
        /// is complete.
        /// </summary>
        private bool mIsMerge = false;

        protected Parts()
        { }
        public endMerge end_func
        {
            set { mEndMerge = value; }
        }
        public bool is_end
        {
            get { return mIsMerge; }
        }
        public GameObject parent
        {
            get { return mParent; }
            set { mParent = value; }
        }
        public bool stop
        {
            set { mStop = value; }
        }
        public delegate void endMerge();
        /// <summary>
        /// Resets the per-run state and requests each named asset; whichever callback arrives last
        /// passes the checks in mergeOuter and merges. For mdl "X" and tex null only
        /// "Equip/X.prefab" is loaded. end_func must be set beforehand, since it is invoked without
        /// a null check.
        /// </summary>
        public void run(Vector3? initPos = null, Controller ctrl = null)
        {
            mCtrl = ctrl;
            mModel = null;
            mTexture = null;
            mIsMerge = false;
            AssetbundleLoader2 loader = AssetbundleLoader2.getInstance();
            string head = "Equip/";
            string m_end = ".prefab";
            string t_end = ".tga";
            if (mdl != null)
            {
                Dorbetor.Log.d(string.Format("FittingRoom : Parts : run : mdl [{0}]", mdl));
                loader.Load(head + mdl + m_end, delegate(UnityEngine.Object obj)
                {
                    Dorbetor.Log.d(string.Format("FittingRoom : Parts : run : mdl [{0}] end", mdl));
                    // Stopped or aborted: the loaded asset is not instantiated and the part never
                    // reports completion.
                    if (mStop || (mCtrl != null && mCtrl.isAbort)) return;
                    mModel = instantiateGameObject(obj);
                    // initPos is applied after instantiation, overriding the zero local position
                    // given under the holder.
                    if (initPos.HasValue) mModel.transform.localPosition = initPos.Value;
                    mergeOuter();
                }
                );
            }
            if (tex != null)
            {
                Dorbetor.Log.d(string.Format("FittingRoom : Parts : run : tex [{0}]", tex));
                loader.Load(head + tex + t_end, delegate(UnityEngine.Object obj)
                {
                    Dorbetor.Log.d(string.Format("FittingRoom : Parts : run : tex [{0}] end", tex));
                    if (mStop || (mCtrl != null && mCtrl.isAbort)) return;
                    mTexture = obj as Texture;
                    mergeOuter();
                }
                );
            }
            // A part with neither asset finishes synchronously so the stage can still see it as
            // ended.
            if (mdl == null && tex == null)
            {
                mIsMerge = true;
                mEndMerge();
            }
        }

        /// <summary>
        /// 呼び出し主による同期処理.
        /// </summary>
        protected abstract void merge();
        /// <summary>
        /// Called by each load callback; returns early until every named asset is present, and
        /// mIsMerge stops a second merge.
        /// </summary>
        private void mergeOuter()
        {
            lock (mKey)
            {
                if (mStop) return;
                if (mIsMerge) return;
                if (mdl != null && mModel == null) return;
                if (tex != null && mTexture == null) return;
                merge();
                mIsMerge = true;
                // A part stopped during merge is marked merged but its end callback is not fired.
                if (mStop) return;
                Dorbetor.Log.d(string.Format("FittingRoom : Parts : endMerge[{0}:{1}]", mdl, tex));
                mEndMerge();
            }
        }
    }
    /// <summary>
    /// tgt is the material-name fragment setTexture searches for.
    /// </summary>
    class BaseParts : Parts
    {
        private string tgt;

        public BaseParts()
        { }

        public BaseParts(string _tgt, string _mdl, string _tex)
        {
            tgt = _tgt;
            mdl = _mdl;
            tex = _tex;
        }

        /// <summary>
        /// The model is attached before the texture is applied, and the texture search runs over
        /// the whole parent, so it can reach materials from this part's model and from parts merged
        /// earlier.
        /// </summary>
        protected override void merge()
        {
            if (mdl != null)
            {
                SetParent(mParent, mModel, true);
            }
            if (tex != null)
            {
                setTexture(mParent, mTexture, tgt);
            }
        }
    }
    /// <summary>
    /// 影MODELを作成.
    /// </summary>
    class ShadowParts : Parts
    {
        /// <summary>
        /// Fixed shadow model with no texture.
        /// </summary>
        public ShadowParts()
        {
            mdl = "ch_shadow";
        }

        protected override void merge()
        {
            // The name "shadow" is what mergeAnime looks for and what resetShader skips.
            mModel.name = "shadow";
            SetParent(mParent, mModel, true);
        }
    }
    /// <summary>
    /// tgt names the bone under the parent that the weapon model is attached to.
    /// </summary>
    public class WeaponParts : Parts
    {
        private string tgt;

        public WeaponParts()
        { }

        public WeaponParts(string _tgt, string _mdl, string _tex)
        {
            tgt = _tgt;
            mdl = _mdl;
            tex = _tex;
        }

        public string goName
        {
            set { tgt = value; }
        }
        public string modelName
        {
            get { return mdl; }
            set { mdl = value; }
        }
        public string texName
        {
            get { return tex; }
            set { tex = value; }
        }

        protected override void merge()
        {
            if (mStop) return;
            // The bone named by tgt must exist under the parent: findTransform returns null
            // otherwise and .gameObject is then dereferenced.
            SetParent(findTransform(mParent, tgt).gameObject, mModel, true);
            if (mStop) return;
            // The texture goes onto the weapon model's own first material, not onto the parent.
            setTextureWeapon(mModel, mTexture);
        }
    }
    /// <summary>
    /// Loads a prefab only for its Animation component, copies the clips onto a new Animation on
    /// the parent, filtered by gender, then destroys the loaded copy.
    /// </summary>
    class AnimeParts
    {
        private string mdl;
        private bool im;
        private Controller mCtrl = null;
        private endMerge mEndMerge = null;
        private GameObject mParent = null;
        private GameObject mModel = null;
        public endMerge end_func
        {
            set { mEndMerge = value; }
        }
        public GameObject parent
        {
            // The parent is also marked DontDestroyOnLoad when assigned.
            set { mParent = value; GameObject.DontDestroyOnLoad(mParent); }
        }
        public delegate void endMerge();
        public AnimeParts()
        { }
        public AnimeParts(string _mdl, int gender, Controller ctrl)
        {
            mdl = _mdl;
            // Gender 0 is male, as in the Workspace.
            im = (gender == 0);
            mCtrl = ctrl;
        }

        public void run()
        {
            mModel = null;
            AssetbundleLoader2 loader = AssetbundleLoader2.getInstance();
            string head = "Equip/";
            string m_end = ".prefab";
            Dorbetor.Log.d(string.Format("FittingRoom : AnimeParts : run : mdl [{0}]", mdl));
            loader.Load(head + mdl + m_end, delegate(UnityEngine.Object obj)
            {
                // mCtrl is used without a null check; makeAnime always supplies the Workspace
                // controller.
                if (mCtrl.isAbort) return;
                mModel = instantiateGameObject(obj);
                Dorbetor.Log.d(string.Format("FittingRoom : AnimeParts : run : mdl [{0}] end", mdl));
                mergeOuter();
            }
            );
        }

        /// <summary>
        /// 呼び出し主による同期処理.
        /// </summary>
        private void mergeOuter()
        {
            // Runs straight from the load callback, with no lock and no guard against a second
            // call.
            Dorbetor.Log.d(string.Format("FittingRoom : AnimeParts : loadAnime[{0}]", mdl));

            Animation mdata = mModel.GetComponent<Animation>();
            Animation anime = mParent.AddComponent<Animation>();
            // Male builds skip clips whose names end in "_w". Female builds skip names ending in
            // "sel_idle" and register "_w" clips under the name without the suffix, so "run_w" is
            // added as "run" for a female and skipped for a male.
            foreach (AnimationState state in mdata)
            {
                string path = state.name;
                if (im == true)
                {
                    if (path.LastIndexOf("_w") == (path.Length - 2)) continue;
                }
                else
                {
                    if (path.LastIndexOf("sel_idle") == (path.Length - 8)) continue;
                    if (path.LastIndexOf("_w") == (path.Length - 2))
                    {
                        path = path.Substring(0, path.Length - 2);
                    }
                }
                Dorbetor.Log.d(string.Format("AddClip{0}", state.name));
                anime.AddClip(state.clip, path);
            }
            Dorbetor.Log.d(string.Format("FittingRoom : AnimeParts : endMerge[{0}]", mdl));
            // The end callback fires before the loaded model is destroyed; the clips were already
            // added to the parent's Animation.
            mEndMerge();
            GameObject.DestroyObject(mModel);
        }
    }
    public enum ResMes
    {
        SUCCESS = 0,
        DATA_ERROR = 1,
        NET_ERROR = 2
    }
    /// <summary>
    /// In this file obj is non-null only when res is SUCCESS.
    /// </summary>
    public delegate void createCallback(ResMes res, GameObject obj);

    /// <summary>
    /// Holds one build in progress: the parts for each stage, the shared work object buff, and the
    /// flags and locks that start each stage only once.
    /// </summary>
    class Workspace
    {
        ShadowParts sp = new ShadowParts();

        /// <summary>
        /// The field initializer runs before either constructor, so each Workspace creates this
        /// persistent object; mergeWeapon later replaces it with the merged result.
        /// </summary>
        public GameObject buff = createGameObject("WorkSpace1");
        /// <summary>
        /// bp holds the parts that carry models; tp holds texture-only parts, started only after
        /// every bp part has finished.
        /// </summary>
        List<BaseParts> bp;
        List<BaseParts> tp;
        WeaponParts lw, rw;
        AnimeParts am;

        /// <summary>
        /// Cloth material types for hair, armor and helm bones, each PAPER unless the chosen
        /// equipment supplies one.
        /// </summary>
        ClothBone.TYPE hx, cx, ax;

        public Controller ctrl;
        public string name;
        public createCallback cb;

        /// <summary>
        /// One lock per stage: texture-only, weapon and animation.
        /// </summary>
        private object mKey0 = new object();
        private object mKey1 = new object();
        private object mKey2 = new object();

        public Workspace()
        {
            // Puts the work object far above the scene while it is assembled.
            buff.transform.position = new Vector3(buff.transform.position.x, 100000, buff.transform.position.z);
        }
        public Workspace(OrderSheet sheet, Controller _ctrl)
        {
            buff.transform.position = new Vector3(buff.transform.position.x, 100000, buff.transform.position.z);
            byte gender = (byte)(sheet.is_male ? 0 : 1);

            ctrl = _ctrl;
            SSvEquipModel helm;
            SSvEquipModel weapon;
            SSvEquipModel armor;
            SSvFaceModel face;
            SSvHairModel hair;
            // An id not found in its map leaves that model null, and the matching part is simply
            // left out.
            if (!EquipModelMap.TryGetValue(sheet.head_gear, out helm)) helm = null;
            if (!EquipModelMap.TryGetValue(sheet.costume, out armor)) armor = null;
            if (!EquipModelMap.TryGetValue(sheet.weapon, out weapon)) weapon = null;
            if (!FaceModelMap.TryGetValue(sheet.face, out face)) face = null;
            if (!HairModelMap.TryGetValue(sheet.hair, out hair)) hair = null;

            bp = new List<BaseParts>();
            tp = new List<BaseParts>();
            lw = null;
            rw = null;
            am = null;
            hx = ClothBone.TYPE.PAPER;
            cx = ClothBone.TYPE.PAPER;
            ax = ClothBone.TYPE.PAPER;

            BaseParts part = null;

            // The helm is resolved first because its flag decides whether a face is shown and
            // which hair variant is loaded.
            part = makeHelm(helm, gender);
            if (part != null)
            {
                bp.Add(part);
                ax = (ClothBone.TYPE)helm.cloth_bone;
            }
            part = makeFace(face, helm, sheet.skin);
            if (part != null)
            {
                bp.Add(part);
            }
            part = makeHair(hair, helm, sheet.hair_color);
            if (part != null)
            {
                bp.Add(part);
                hx = (ClothBone.TYPE)hair.cloth_bone;
            }
            part = makeArmor(armor, gender);
            if (part != null)
            {
                bp.Add(part);
                cx = (ClothBone.TYPE)armor.cloth_bone;
            }

            // Body and eye have no model and target materials by name. buff starts empty, so those
            // materials can only come from the bp models, which is why these parts wait in tp.
            part = makeBody(gender, sheet.skin);
            if (part != null)
            {
                tp.Add(part);
            }
            part = makeEye(gender, sheet.eye);
            if (part != null)
            {
                tp.Add(part);
            }

            // The right weapon uses the _m assets on bone "dj_bu_r_dy" and the left uses the _w
            // assets on "dj_bu_l_dy"; each side is left out when its model or texture name is
            // empty.
            rw = makeRightWeapon(weapon);
            lw = makeLeftWeapon(weapon);

            // run treats a missing animation part as DATA_ERROR, so a weapon with a non-empty
            // anime name is required for any build to succeed.
            am = makeAnime(weapon, gender);
        }
        private AnimeParts makeAnime(SSvEquipModel weapon, int gender)
        {
            if (weapon == null) return null;
            string mdl = weapon.anime;
            if (string.IsNullOrEmpty(mdl)) return null;
            return new AnimeParts(mdl, gender, ctrl);
        }
        private WeaponParts makeLeftWeapon(SSvEquipModel weapon)
        {
            if (weapon == null) return null;
            string mdl = weapon.model_w;
            string tex = weapon.texture_w;
            if (string.IsNullOrEmpty(mdl) || string.IsNullOrEmpty(tex)) return null;
            return new WeaponParts("dj_bu_l_dy", mdl, tex);
        }
        private WeaponParts makeRightWeapon(SSvEquipModel weapon)
        {
            if (weapon == null) return null;
            string mdl = weapon.model_m;
            string tex = weapon.texture_m;
            if (string.IsNullOrEmpty(mdl) || string.IsNullOrEmpty(tex)) return null;
            return new WeaponParts("dj_bu_r_dy", mdl, tex);
        }
        /// <summary>
        /// Texture-only part: female with eye 3 gives texture "eye001_a00_w_3" aimed at materials
        /// containing "eye"; values outside 0 to 5 give no part.
        /// </summary>
        private BaseParts makeEye(int gender, int eye_color)
        {
            if ((eye_color < 0) || (6<= eye_color)) return null;
            string mdl = string.Empty;
            if (gender == 0)
            {
                mdl ="eye001_a00_m_" + eye_color;
            }
            else
            {
                mdl = "eye001_a00_w_" + eye_color;
            }
            return new BaseParts("eye", null, mdl);
        }
        /// <summary>
        /// Same scheme as makeEye with the "bod" target: male with skin 0 gives "bod000_a00_m_0".
        /// </summary>
        private BaseParts makeBody(int gender, int skin_color)
        {
            if ((skin_color < 0) || (6 <= skin_color)) return null;
            string mdl = string.Empty;
            if (gender == 0)
            {
                mdl = "bod000_a00_m_" + skin_color;
            }
            else
            {
                mdl = "bod000_a00_w_" + skin_color;
            }
            return new BaseParts("bod", null, mdl);
        }
        /// <summary>
        /// The model and texture names are not checked for emptiness; a null name only makes
        /// Parts.run skip that asset.
        /// </summary>
        private BaseParts makeHelm(SSvEquipModel helm, int gender)
        {
            if (helm == null) return null;
            bool im = (gender == 0);
            string mdl = im ? helm.model_m : helm.model_w;
            string tex = im ? helm.texture_m : helm.texture_w;
            return new BaseParts("hat", mdl, tex);
        }
        private BaseParts makeArmor(SSvEquipModel armor, int gender)
        {
            if (armor == null) return null;
            bool im = (gender == 0);
            string mdl = im ? armor.model_m : armor.model_w;
            string tex = im ? armor.texture_m : armor.texture_w;
            return new BaseParts("clt", mdl, tex);
        }
        /// <summary>
        /// No face when the helm flag is 5 or the skin is outside 0 to 5. The texture appends the
        /// skin to the face model, so model "X" with skin 2 uses texture "X_2".
        /// </summary>
        private BaseParts makeFace(SSvFaceModel face, SSvEquipModel helm, int skin_color)
        {
            if (face == null) return null;
            int flg = 0;
            if (helm != null)
            {
                flg = helm.flag;
            }
            if (flg == 5) return null;
            if ((skin_color < 0) || (6 <= skin_color)) return null;
            return new BaseParts("fac", face.model, face.model + "_" + skin_color);
        }
        /// <summary>
        /// The helm flag picks the hair model variant: 0 "_all", 1 "_bnd", 2 "_hat", 3 "_met"; any
        /// other flag drops the hair. The texture uses the base name plus the color, so model "X",
        /// flag 2 and color 4 load "X_hat" and "X_4".
        /// </summary>
        private BaseParts makeHair(SSvHairModel hair, SSvEquipModel helm, int hair_color)
        {
            if (hair == null) return null;
            if ((hair_color < 0) || (8 <= hair_color)) return null;

            int flg = 0;
            if (helm != null)
            {
                flg = helm.flag;
            }

            string mdl = hair.model;
            switch (flg)
            {
                case 0:
                    mdl += "_all";
                    break;
                case 1:
                    mdl += "_bnd";
                    break;
                case 2:
                    mdl += "_hat";
                    break;
                case 3:
                    mdl += "_met";
                    break;
                default:
                    return null;
            }
            return new BaseParts("har", mdl, hair.model + "_" + hair_color);
        }
        /// <summary>
        /// Starts stage one by running every base part with mergeTexOnly as its end callback. With
        /// no animation part, buff is destroyed and DATA_ERROR is reported unless aborted. With bp
        /// empty, no part runs and mergeTexOnly is never called.
        /// </summary>
        public void run()
        {
            if (am == null)
            {
                if (buff != null) GameObject.Destroy(buff);
                if (checkAbort()) return;
                cb(ResMes.DATA_ERROR, null);
                return;
            }
            mIsMergeTexOnly = false;
            mIsMergeWeapon = false;
            mIsEndMerge = false;
            foreach (BaseParts temp in bp)
            {
                temp.parent = buff;
                temp.end_func = mergeTexOnly;
                temp.run(null, ctrl);
            }
        }

        /// <summary>
        /// Treats a null controller, an abort or a cleared callback alike: destroys buff and clears
        /// cb, so every later call also returns true and no callback fires twice.
        /// </summary>
        private bool checkAbort()
        {
            if ((ctrl == null) || ctrl.isAbort || cb == null)
            {
                if (buff != null) GameObject.Destroy(buff);
                buff = null;
                cb = null;
                return true;
            }
            return false;
        }
        private bool mIsMergeTexOnly=false;
        /// <summary>
        /// True when every base part has merged, and also when bp is empty.
        /// </summary>
        private bool checkEndBase()
        {
            foreach (BaseParts b in bp)
            {
                if (!b.is_end) return false;
            }
            return true;
        }
        /// <summary>
        /// ベースのうちのひとつでも終了したら呼ばれる可能性.
        /// </summary>
        public void mergeTexOnly()
        {
            // Each base part calls this when it ends; the lock and flag start the texture-only
            // stage once, and only after the last base part has finished.
            if (checkAbort()) return;
            lock (mKey0)
            {
                if (mIsMergeTexOnly) return;
                if (!checkEndBase()) return;
                // With tp empty, no part calls mergeWeapon, so the build does not advance past
                // this stage.
                foreach (BaseParts temp in tp)
                {
                    temp.parent = buff;
                    temp.end_func = mergeWeapon;
                    temp.run(null, ctrl);
                }
                mIsMergeTexOnly = true;
            }
        }

        private bool checkEndTexOnly()
        {
            foreach (BaseParts b in tp)
            {
                if (!b.is_end) return false;
            }
            return true;
        }

        bool mIsMergeWeapon;
        /// <summary>
        /// 動的つけはずし処理
        /// </summary>
        private void mergeWeapon()
        {
            // Called by each texture-only part; proceeds once all of them have ended.
            if (checkAbort()) return;
            lock (mKey1)
            {
                Dorbetor.Log.d(string.Format("Workspace : mergeWeapon"));
                if (mIsMergeWeapon) return;
                if (!checkEndTexOnly()) return;
                // Set before the heavy work so a later caller returns at the flag check.
                mIsMergeWeapon = true;
                // MergeSkinModel.Merge receives the assembled buff and a fresh empty object and
                // returns the merged model; both inputs are destroyed, and a clone of the result
                // replaces buff under the caller's name.
                GameObject bs2 = createGameObject();
                bs2.transform.position = new Vector3(bs2.transform.position.x, 100000, bs2.transform.position.z);
                GameObject work=MergeSkinModel.Merge(buff, bs2);
                GameObject.DestroyObject(buff);
                GameObject.DestroyObject(bs2);
                buff = instantiateGameObject(work);
                GameObject.DestroyObject(work);
                buff.name = name;

                // The shadow and both weapons attach to the new merged object, and each reports to
                // mergeAnime.
                sp.parent = buff;
                sp.end_func = mergeAnime;
                if (lw != null)
                {
                    lw.parent = buff;
                    lw.end_func = mergeAnime;
                }
                if (rw != null)
                {
                    rw.parent = buff;
                    rw.end_func = mergeAnime;
                }
                sp.run(null, ctrl);
                if (lw != null)
                {
                    lw.run(null, ctrl);
                }
                if (rw != null)
                {
                    rw.run(null, ctrl);
                }
                Dorbetor.Log.d(string.Format("Workspace : mergeWeapon : end"));
            }
        }
        /// <summary>
        /// Absent weapons count as finished; the shadow part is not checked.
        /// </summary>
        private bool checkEndWeapon()
        {
            if ((lw != null) && (!lw.is_end)) return false;
            if ((rw != null) && (!rw.is_end)) return false;
            return true;
        }
        private bool mIsEndMerge;
        /// <summary>
        /// アニメーション付け.
        /// </summary>
        private void mergeAnime()
        {
            // Stage four, entered once after both weapons are done; it adds cloth bones and the
            // shadow resizer, then starts the animation part.
            if (checkAbort()) return;
            lock (mKey2)
            {
                Dorbetor.Log.d(string.Format("Workspace : mergeAnime"));
                if (mIsEndMerge || !checkEndWeapon()) return;
                mIsEndMerge = true;

                Transform gbl = null;
                Transform shadow = null;
                // Walks every transform including inactive ones. A name containing a marker such
                // as "_hX" gets a ClothBone of the matching type; transforms that already have a
                // ClothBone are left alone, and one name can receive several.
                foreach (Transform tobj in buff.GetComponentsInChildren<Transform>(true))
                {
                    if (tobj == null) continue;
                    // This local cb hides the callback field of the same name inside the loop.
                    ClothBone cb = (tobj.gameObject).GetComponent<ClothBone>();
                    //すでに制御を設定しているのは無視
                    if (cb == null)
                    {
                        // Hair, armor and helm markers use the types taken from the equipment in
                        // the constructor; the markers after these use fixed types.
                        if (0 <= tobj.name.LastIndexOf("_hX"))
                        {
                            ClothBone cc = (tobj.gameObject).AddComponent<ClothBone>();
                            // 頭＿材料種別 (5:なし 0から4までは strap:hair:paper:leather:cloth)
                            cc.init(hx);
                        }
                        if (0 <= tobj.name.LastIndexOf("_cX"))
                        {
                            ClothBone cc = (tobj.gameObject).AddComponent<ClothBone>();
                            // 胴＿材料種別 ( 0から4までは strap:hair:paper:leather:cloth )
                            cc.init(cx);
                        }
                        if (0 <= tobj.name.LastIndexOf("_aX"))
                        {
                            ClothBone cc = (tobj.gameObject).AddComponent<ClothBone>();
                            // 頭外脇＿材料種別 ( 0から4までは strap:hair:paper:leather:cloth )
                            cc.init(ax);
                        }
                        if (0 <= tobj.name.LastIndexOf("_fpX"))
                        {
                            ClothBone cc = (tobj.gameObject).AddComponent<ClothBone>();
                            // 外装_紙
                            cc.init(ClothBone.TYPE.PAPER);
                        }
                        if (0 <= tobj.name.LastIndexOf("_fcX"))
                        {
                            ClothBone cc = (tobj.gameObject).AddComponent<ClothBone>();
                            // 外装_服
                            cc.init(ClothBone.TYPE.CLOTH);
                        }
                        if (0 <= tobj.name.LastIndexOf("_fsX"))
                        {
                            ClothBone cc = (tobj.gameObject).AddComponent<ClothBone>();
                            // 外装_鋼
                            cc.init(ClothBone.TYPE.STEEL);
                        }
                        if (0 <= tobj.name.LastIndexOf("_gpX"))
                        {
                            ClothBone cc = (tobj.gameObject).AddComponent<ClothBone>();
                            // 胴装_紙
                            cc.init(ClothBone.TYPE.W_PAPER);
                        }
                        if (0 <= tobj.name.LastIndexOf("_gcX"))
                        {
                            ClothBone cc = (tobj.gameObject).AddComponent<ClothBone>();
                            // 胴装_服
                            cc.init(ClothBone.TYPE.W_CLOTH);
                        }
                        if (0 <= tobj.name.LastIndexOf("_gsX"))
                        {
                            ClothBone cc = (tobj.gameObject).AddComponent<ClothBone>();
                            // 胴装_鋼
                            cc.init(ClothBone.TYPE.W_STEEL);
                        }
                        if (0 <= tobj.name.LastIndexOf("_hpX"))
                        {
                            ClothBone cc = (tobj.gameObject).AddComponent<ClothBone>();
                            // 被装_紙
                            cc.init(ClothBone.TYPE.G_PAPER);
                        }
                        if (0 <= tobj.name.LastIndexOf("_hcX"))
                        {
                            ClothBone cc = (tobj.gameObject).AddComponent<ClothBone>();
                            // 被装_服
                            cc.init(ClothBone.TYPE.G_CLOTH);
                        }
                        if (0 <= tobj.name.LastIndexOf("_hsX"))
                        {
                            ClothBone cc = (tobj.gameObject).AddComponent<ClothBone>();
                            // 被装_鋼
                            cc.init(ClothBone.TYPE.G_STEEL);
                        }
                        if (0 <= tobj.name.LastIndexOf("_bpX"))
                        {
                            ClothBone cc = (tobj.gameObject).AddComponent<ClothBone>();
                            // 尻装_紙
                            cc.init(ClothBone.TYPE.B_PAPER);
                        }
                        if (0 <= tobj.name.LastIndexOf("_bcX"))
                        {
                            ClothBone cc = (tobj.gameObject).AddComponent<ClothBone>();
                            // 尻装_服
                            cc.init(ClothBone.TYPE.B_CLOTH);
                        }
                        if (0 <= tobj.name.LastIndexOf("_bsX"))
                        {
                            ClothBone cc = (tobj.gameObject).AddComponent<ClothBone>();
                            // 尻装_鋼
                            cc.init(ClothBone.TYPE.B_STEEL);
                        }
                    }
                    // gblctr is handed to the shadow resizer; if no transform has that name, null
                    // is passed.
                    if (tobj.name == "gblctr")
                    {
                        gbl = tobj;
                    }
                    if (tobj.name == "shadow")
                    {
                        shadow = tobj;
                    }
                }
                if (shadow != null)
                {
                    ShadowResizer hoge = shadow.gameObject.AddComponent<ShadowResizer>();
                    hoge.init(gbl);
                }
                // The animation part runs last, and its end callback finishes the build.
                am.parent = buff;
                am.end_func = endMerge;
                am.run();
                Dorbetor.Log.d(string.Format("Workspace : mergeAnime : end"));
            }
        }
        /// <summary>
        /// 終了処理
        /// </summary>
        private void endMerge()
        {
            // Abort is checked again after resetShader, so a build aborted meanwhile is destroyed
            // instead of delivered; on success buff goes to the caller.
            if (checkAbort()) return;
            resetShader();
            if (checkAbort()) return;
            cb(ResMes.SUCCESS, buff);
        }
        /// <summary>
        /// 光源IKレンダラー設定.
        /// </summary>
        private void resetShader()
        {
            // buff is activated so its renderers are found, since GetComponentsInChildren without
            // an argument skips inactive objects, and its previous active state is restored at the
            // end.
            bool m_viz=buff.activeSelf;
            buff.SetActive(true);
            foreach (Renderer r in buff.GetComponentsInChildren<Renderer>())
            {
                // Renderers whose name contains "shadow" keep their material settings; all others
                // get _Amount 0 and light probes.
                if (r.name.IndexOf("shadow") < 0)
                {
                    foreach (Material m in r.materials)
                    {
                        m.SetFloat("_Amount", 0);
                    }
                    r.useLightProbes = true;
                }
            }
            buff.SetActive(m_viz);
        }
    }

    #endregion
}
