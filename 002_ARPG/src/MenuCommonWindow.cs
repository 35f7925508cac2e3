/*
 * Routes the menu's two button clicks to the matching handlers on the CommonWindow singleton.
 */
using UnityEngine;

public class MenuCommonWindow : MenuBase
{
    //クリックイベント1
    public void OnClickBtn1()
    {
        MonoSingleton<CommonWindow>.GetInstance().OnClickBtn1();
    }

    //クリックイベント2
    public void OnClickBtn2()
    {
        MonoSingleton<CommonWindow>.GetInstance().OnClickBtn2();
    }
}
