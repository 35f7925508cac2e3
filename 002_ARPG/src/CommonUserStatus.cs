/*
 * Fronts the user-status window with a singleton that finds the scene's MenuCommonUserStatus
 * component and forwards calls to it. The component is looked up lazily on the first SetData call
 * and cached in a static field, so isActive reports false and Dismiss does nothing until SetData
 * has run once. The UserStatus overload unwraps playerDetail and delegates to the
 * PlayerData.Detail overload, which passes every callback and override through.
 */
using UnityEngine;

//ユーザー情報ウィンドウ
public class CommonUserStatus : MonoSingleton<CommonUserStatus>
{
    /// <summary>
    /// Static, so one cached menu is shared by every instance; only SetData assigns it.
    /// </summary>
    public static MenuCommonUserStatus mMenuCommonUserStatus = null;

    //初期化
    void Awake()
    {
        Dorbetor.Scene.DontDestroyOnLoad(gameObject.transform.gameObject);
    }

    public bool isActive
    {
        get{
                // Before the first SetData the menu has not been looked up, so the window counts
                // as inactive.
                if (mMenuCommonUserStatus == null)
                        return false;
                return mMenuCommonUserStatus.isActive;
        }
    }
	
    public void Dismiss()
    {
        // Does nothing when SetData has never run.
        if (mMenuCommonUserStatus != null)
                mMenuCommonUserStatus.Dismiss();
    }

    public void SetData(UserStatus status,PlayerDetailBtnCb closeCb=null,
            PlayerDetailBtnCb cancelBtnCb=null, PlayerDetailBtnCb chatBtnCb=null, 
            PlayerDetailBtnCb friendRequestingBtnCb=null, PlayerDetailBtnCb limitReachedBtnCb=null, 
            PlayerDetailBtnCb unfriendBtnCb=null, PlayerDetailBtnCb yesBtnsCb=null,
            PlayerDetailBtnCb noBtnsCb=null,PlayerData.FRIEND_STAT? overridenFndStat=null, string overridenLoginTime=null)
    {
        SetData(status.playerDetail, closeCb, cancelBtnCb, chatBtnCb, friendRequestingBtnCb, limitReachedBtnCb, unfriendBtnCb, yesBtnsCb, noBtnsCb, overridenFndStat, overridenLoginTime);
    }


    public void SetData(PlayerData.Detail playerDetail,PlayerDetailBtnCb closeCb=null,
            PlayerDetailBtnCb cancelBtnCb=null, PlayerDetailBtnCb chatBtnCb=null, 
            PlayerDetailBtnCb friendRequestingBtnCb=null, PlayerDetailBtnCb limitReachedBtnCb=null, 
            PlayerDetailBtnCb unfriendBtnCb=null, PlayerDetailBtnCb yesBtnsCb=null,
            PlayerDetailBtnCb noBtnsCb=null,PlayerData.FRIEND_STAT? overridenFndStat=null, string overridenLoginTime=null)
    {
        // The lookup runs only while the cache is empty; later calls reuse the component found
        // here.
        if( mMenuCommonUserStatus == null)
        {
                // Looks under the system panel first; if that object or its child is missing, the
                // fallback search below is used.
                GameObject gameObj = GameObject.Find("Camera/SystemPanel");
                Transform statusChild = (gameObj != null) ? gameObj.transform.Find("MenuCommonUserStatus") : null;
                if (statusChild != null)
                        mMenuCommonUserStatus = statusChild.GetComponent<MenuCommonUserStatus>();

                if( mMenuCommonUserStatus == null)
                {
                        // Falls back to a scene-wide search by name when the panel, the child or its
                        // MenuCommonUserStatus component is missing.
                        mMenuCommonUserStatus = GameObject.Find("MenuCommonUserStatus").GetComponent<MenuCommonUserStatus>();
                }
        }

        // Every argument, including null callbacks and null overrides, is forwarded unchanged.
        mMenuCommonUserStatus.SetData(playerDetail, closeCb, cancelBtnCb, chatBtnCb, friendRequestingBtnCb,
                limitReachedBtnCb, unfriendBtnCb, yesBtnsCb, noBtnsCb, overridenFndStat, overridenLoginTime);
    }
}
