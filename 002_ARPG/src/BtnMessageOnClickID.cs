/*
 * Forwards a click to another object: OnClick sends the message named FunctionName, carrying ID,
 * to OnClickNotify, so one receiver can tell several buttons apart by ID.
 */
using UnityEngine;

[AddComponentMenu( DorbetorCommonPath.ComponentMenuPath + "/" + "BtnMessageOnClickID" )]
public class BtnMessageOnClickID : MonoBehaviour {

    public int ID;

    //--------------------------------------------------------------------
    /// <summary>
    /// OnClick イベント発生時に入る場所(Object単位)
    /// </summary>
    //--------------------------------------------------------------------
    public GameObject OnClickNotify;

    public string FunctionName = "OnClickID";

    public void OnClick()
    {
        // Does nothing when no receiver is assigned.
        if ( OnClickNotify != null )
        {
            OnClickNotify.SendMessage( FunctionName, ID ); 
        }
    }
}
