/*
 * Keeps one reusable actor object, built asynchronously by FittingRoom either from an explicit
 * equipment sheet or from a user id. Create cancels any pending build and destroys the current
 * actor before requesting a new one. CreateCb receives the result, sets the idle animation and
 * player layer, and parks the object inactive under this singleton. The remaining methods switch
 * layers, light probe amounts and UIUnity depth on that actor. SetLightProbe, RemoveUiDepth and
 * SetUIDepth read the actor directly, so they belong after a successful CreateCb.
 */
using UnityEngine;

public class CommonActor : MonoSingleton<CommonActor> {
    /// <summary>
    /// Layer given to the actor root by CreateCb and applied to the whole hierarchy by
    /// SetLayerPlayer.
    /// </summary>
    readonly private int LAYER_PLAYER = 11;
    readonly private int LAYER_GUI = 8;

    /// <summary>
    /// The finished actor; null before the first successful build and after Create tears the old
    /// one down.
    /// </summary>
    GameObject m_goActor;
    int m_userId;
    /// <summary>
    /// Private copy of the sheet from the last sheet-based build, compared by GetIsSameActor to
    /// skip identical rebuilds.
    /// </summary>
    FittingRoom.OrderSheet m_sheet;
    /// <summary>
    /// True from Create until CreateCb finishes, which keeps isCreated false meanwhile.
    /// </summary>
    bool m_isCreating;
    //コールバックで次に作るアクターのuid
    int m_nextCreateUserId;
    bool m_nextCreateIsNPC;
    /// <summary>
    /// Set when the last build failed; makes the next Create rebuild even if the sheet matches.
    /// </summary>
    bool m_isError;
    /// <summary>
    /// Handle of the pending FittingRoom build, kept so abort can cancel it.
    /// </summary>
    FittingRoom.Controller mFitCntr;


    public GameObject actor
    {
        get {
            return m_goActor;
        }
    }

    public bool isCreated
    {
        get{
            // Looks only at the creating flag and the recorded id or sheet, not at m_goActor or
            // m_isError.
            return (!m_isCreating) && ( ( m_userId > 0 ) || ( m_sheet != null ) );
        }
    }

    public bool GetIsSameActor ( FittingRoom.OrderSheet _sheet )
    {
        if (m_sheet == null)
            return false;

        // Compares the same fields Create copies into m_sheet, so a sheet with the same values
        // matches.
        if (m_sheet.costume == _sheet.costume &&
            m_sheet.head_gear == _sheet.head_gear &&
            m_sheet.weapon == _sheet.weapon &&
            m_sheet.eye == _sheet.eye &&
            m_sheet.face == _sheet.face &&
            m_sheet.hair == _sheet.hair &&
            m_sheet.hair_color == _sheet.hair_color &&
            m_sheet.head_gear == _sheet.head_gear &&
            m_sheet.is_male == _sheet.is_male &&
            m_sheet.skin == _sheet.skin )
            return true;

        return false;
    }

    public void clearActorSheet ()
    {
        // With no stored sheet, the next sheet-based Create rebuilds even for identical equipment.
        m_sheet = null;
    }


    /**
        装備差し替えるアクターの生成
    */
    public void Create( FittingRoom.OrderSheet _sheet = null, bool _isForce = false )
    {
        // The user id is passed as 0 here; on the sheet path the sheet alone decides the look.
        Create(0, false, _sheet, _isForce);
    }

    /**
        プレイヤーキャラのアクターの生成
        @param[in]	指定したいUser_Idを渡す。0の場合は自分のユーザーはIDとする
    */
    public void Create( int _userId, bool is_npc, bool _isForce = false, bool is_main_deck = false )
    {
        // Clearing the sheet skips the equipment reset in the private Create and stops a later
        // sheet request from matching.
        m_sheet = null;
        Create( _userId, is_npc, null, _isForce, is_main_deck);
    }

    /**
        アクターの再生成
    */
    private void Create ( int _userId, bool is_npc, FittingRoom.OrderSheet _sheet, bool _isForce, bool is_main_deck = false )
    {
        //現物がなくて生成中かつ指定したuserIDが異なる場合次のオーダー
        //装備が明示的に指定されている場合は装備が異なる場合次のオーダー
        //強制生成指定の場合は強制生成
        if(!m_isError && m_goActor != null && !_isForce )
        {
            // Only sheet requests can be skipped; a user-id request with an existing actor still
            // rebuilds.
            if( _sheet != null )
            {
                if (GetIsSameActor(_sheet) == true)
                    return;
            }
        }

        // Cancels any build still in progress before starting another.
        abort();
		// The old actor is destroyed before the new build starts, so this component holds at most
		// one actor.
		if(m_goActor != null)
		{
		    Destroy(m_goActor);
		    m_goActor = null;
			Utility.ClearMemory(true);
		}

        m_isCreating = true;
        m_isError = false;

        if(_sheet != null)
        {
            // A fresh copy is made field by field so later edits to the caller's sheet do not
            // change what GetIsSameActor compares against.
            m_sheet = new FittingRoom.OrderSheet();
            m_sheet.costume = _sheet.costume;
            m_sheet.head_gear = _sheet.head_gear;
            m_sheet.weapon = _sheet.weapon;

            m_sheet.eye = _sheet.eye;
            m_sheet.face = _sheet.face;
            m_sheet.hair = _sheet.hair;
            m_sheet.hair_color = _sheet.hair_color;
            m_sheet.head_gear = _sheet.head_gear;
            m_sheet.is_male = _sheet.is_male;
            m_sheet.skin = _sheet.skin;
            // Zeroing both ids marks this as a sheet build and drops any queued id rebuild.
            m_userId = 0;
            m_nextCreateUserId = 0;
            mFitCntr = FittingRoom.create(
                "Actor",
                _sheet,
                new FittingRoom.createCallback(CreateCb));
        }
        else
        {
            if ( _userId > 0 ) {
                m_userId = _userId;
            } else {
                // An id of 0 or below falls back to the current user's id.
                m_userId = UserStatus.GetInstance().userId;
            }
            // A stored sheet reaches here only through the sheet overload called without a sheet;
            // its equipment fields are zeroed while the look fields stay.
            if(m_sheet != null)
            {
                m_sheet.costume = 0;
                m_sheet.head_gear = 0;
                m_sheet.weapon = 0;
            }
            mFitCntr = FittingRoom.create(
                "Actor uid:", 
                m_userId, is_npc,
                new FittingRoom.createCallback( CreateCb ),
                is_main_deck );
        }
        Dorbetor.Log.i ( "Create actor obj begin. uid:" + m_userId );
    }

    /**
        ActorPrefabの作成完了
    */
    public void CreateCb( FittingRoom.ResMes res, GameObject obj )
    {


        if (res == FittingRoom.ResMes.SUCCESS )
        {
            // コールバック中に次オーダーの指示が届いている場合はもう一回オーダーを掛ける
            if(m_nextCreateUserId > 0)
            {
                Dorbetor.Log.i( "Create actor recreate. :" + m_nextCreateUserId );
                // Create sets the flag again, and the return skips the final clear, so it stays
                // true for the queued build.
                m_isCreating = false;
                // The object from this callback is not stored; the queued id gets a fresh build.
                Create(m_nextCreateUserId, m_nextCreateIsNPC, false, false);
                m_nextCreateUserId = 0;
                return;
            }

            m_goActor = obj;
            // The new actor gets its idle pose and the player layer, then SetEnd parks it
            // inactive.
            SetAnimStand();
            m_goActor.layer = LAYER_PLAYER;
            SetEnd();
            Dorbetor.Log.i ( "Create actor obj complete. :" + m_userId );
        }
        else
        {
            Dorbetor.Log.w("Create actor obj error. :" + m_userId + " error code:" + res );
            // The flag makes the next Create rebuild regardless of a sheet match.
            m_isError = true;
        }

        m_isCreating = false;
    }

    // ==============================================
    /// <summary>
    /// 使用終了.
    /// </summary>
    public void SetEnd ()
    {
        if(m_goActor != null)
        {
            // Parenting under this component and deactivating hides the actor until a caller takes
            // it.
            m_goActor.transform.parent = transform;
            m_goActor.SetActive(false);
        }
    }

    // ==============================================
    /// <summary>
    /// 見た目用のレイヤー設定.
    /// </summary>
    public void SetLayerGui()
    {
        // Only the root's layer is checked, so a hierarchy whose root already matches is left
        // unchanged.
        if(m_goActor != null && m_goActor.layer != LAYER_GUI)
        {
            Utility.SetLayerAll(m_goActor.transform, LAYER_GUI);
        }
    }

	// ==============================================
    /// <summary>
    /// ゲーム処理用のレイヤー設定.
    /// </summary>
    public void SetLayerPlayer()
    {
        if(m_goActor != null && m_goActor.layer != LAYER_PLAYER)
        {
            Utility.SetLayerAll(m_goActor.transform, LAYER_PLAYER);
        }
    }

    // ==============================================
    /// <summary>
    /// アニメーション再設定.
    /// </summary>
    public void SetAnimStand()
    {
        //アクター設定
        if(m_goActor)
        {
            // Tries three idle clips in a fixed order and plays the first one the actor has; if
            // none exists, the current clip is kept.
            if(m_goActor.animation["rsw0_sel_idle"])
            {
                m_goActor.animation.Play("rsw0_sel_idle");
                // Making it the default clip lets playAutomatically start it when the object
                // becomes active.
                m_goActor.animation.clip = m_goActor.animation["rsw0_sel_idle"].clip;
            }else if(m_goActor.animation["hmr0_sel_idle"])
            {
                m_goActor.animation.Play("hmr0_sel_idle");
                m_goActor.animation.clip = m_goActor.animation["hmr0_sel_idle"].clip;
            }else if(m_goActor.animation["rod0_sel_idle"])
            {
                m_goActor.animation.Play("rod0_sel_idle");
                m_goActor.animation.clip = m_goActor.animation["rod0_sel_idle"].clip;
            }

            //Playしただけだと再生開始しない場合がある
            m_goActor.animation.playAutomatically = true;
        }
    }

    /**
        LightProbeの設定
    */
    public void SetLightProbe(float val)
    {
        // 装備の透過設定も半透明に設定されるのでライトプローブにはTrueを入れない
        bool flag = false;

        // The true argument includes inactive children.
        MeshRenderer[] meshes = m_goActor.GetComponentsInChildren<MeshRenderer>(true);
        int count = meshes.Length;
        for(int i = 0; i < count ; i++)
        {
            // リジッドシャドウ対応でUIとして制御するため描画順更新にまだ対応していない一枚モデルの影だけ除外して実施.
            if( meshes[i].name != "shadow" )
            {
                Material mat = meshes[i].material;
                // An IndexOf result above 0 requires the text to appear after the shader name's
                // first character, so a name starting with it is skipped.
                if( 0 < mat.shader.name.IndexOf( "Light Probes" ) )
                {
                    mat.SetFloat( "_Amount", val );
                    // Any material receiving a positive amount turns light probes on for the
                    // skinned renderer.
                    if( val > 0.0f )
                    {
                        flag = true;
                    }
                }
            }
        }

        // Reads the SkinnedMeshRenderer on the actor root itself, not on its children.
        SkinnedMeshRenderer rend = m_goActor.GetComponent<SkinnedMeshRenderer>();
        Material[] materials = rend.materials;
        count = materials.Length;
        for(int i = 0; i < count ; i++)
        {
            Material mat = materials[i];
            if( 0 < mat.shader.name.IndexOf( "Light Probes" ) )
            {
                mat.SetFloat( "_Amount", val );
                if( val > 0.0f )
                {
                    flag = true;
                }
            }
        }
        // Set once after both loops, so it reflects probe materials from either the meshes or the
        // skinned renderer.
        rend.useLightProbes = flag;

        RemoveUiDepth();
    }

    /**
    　　装備中のUIコントロールを消す.
        @param
    */
    private void RemoveUiDepth()
    {
        // Searches from the actor's parent, so meshes of sibling objects under the same parent are
        // included.
        MeshRenderer[] meshes = actor.transform.parent.GetComponentsInChildren<MeshRenderer>(true);
        int count = meshes.Length;
        for( int i = 0; i < count ; i++)
        {
            UIUnity depth = meshes[i].GetComponent<UIUnity>();
            if( depth != null )
            {
                // The flat shadow also hands its resizing back by clearing uiShadow.
                if( depth.gameObject.name == "shadow" )
                {
                    // リジッドシャドウ対応一枚板の影の所を縮メンらがUI制御する
                    ShadowResizer shadow = depth.GetComponent<ShadowResizer>();
                    if( shadow != null )
                    {
                        shadow.uiShadow = false;
                    }
                }
                depth.enabled = false;
            }
        }

        UIUnity unit = actor.GetComponent<UIUnity>();
        if( unit != null )
        {
            unit.enabled = false;
        }
    }

    /**
    	装備中のUIのデプスコントロール
        @param
    */
    public void SetUIDepth( Transform actorBase, int depth, bool need2DShadow )
    {
        // Every mesh under actorBase gets a UIUnity, which is added when missing.
        MeshRenderer[] meshes = actorBase.GetComponentsInChildren<MeshRenderer>(true);
        int count = meshes.Length;
        for( int i = 0; i < count ; i++)
        {
            UIUnity uiDepth = meshes[i].GetComponent<UIUnity>();
            if( uiDepth == null )
            {
                uiDepth = meshes[i].gameObject.AddComponent<UIUnity>();
            }

            if( uiDepth.gameObject.name == "shadow" )
            {
                // The shadow sits one step behind the body: a depth of 10 gives the shadow 9 and
                // every other mesh 10.
                uiDepth.depth = depth - 1;

                if( need2DShadow )
                {
                    // リジッドシャドウ対応一枚板の影の所を縮メンらがUI制御する
                    ShadowResizer shadow = uiDepth.GetComponent<ShadowResizer>();
                    if( shadow != null )
                    {
                        shadow.uiShadow = true;
                    }
                }
            }
            else
            {
                uiDepth.depth = depth;
            }
            uiDepth.enabled = true;
        }

        // The actor root gets the same depth even when it lies outside actorBase.
        UIUnity unit = actor.GetComponent<UIUnity>();
        if( unit == null )
        {
            unit = actor.AddComponent<UIUnity>();
        }
        unit.depth = depth;
        unit.enabled = true;

        return;
    }

    /**
        FittingRoom.Createの中断
    */
    public void abort(){
        // Cleared after aborting so a later abort or Create does not cancel the same build twice.
        if ( mFitCntr != null )
        {
            mFitCntr.abort();
            mFitCntr = null;
        }
    }
}
