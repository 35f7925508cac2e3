/*
 * Extends the NGUI input field so that, when input ends after the field was pressed, it stores the
 * current value, runs an extra onLostFocus event list and saves the value to PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIInputLostFocusSubmit : UIInput
{
    bool mNeedLostFocus = false;

    public List<EventDelegate> onLostFocus = new List<EventDelegate>();

    protected override void OnPress (bool isPressed)
    {
        if(isPressed)
        {
            mNeedLostFocus = true;
        }
        base.OnPress(isPressed);
    }
    protected override void Cleanup ()
    {
        if (mBlankTex && mNeedLostFocus)
        {
            // The flag is cleared first, so the lost-focus handling runs only once per press.
            mNeedLostFocus = false;
            LostFocus();
        }
        base.Cleanup();
    }

    void LostFocus ()
    {
        if (NGUITools.GetActive(this))
        {
            mValue = value;
            // The list runs only when no other input is current; otherwise it is skipped, but the
            // value is still saved.
            if (UIInput.current == null)
            {
                UIInput.current = this;

                EventDelegate.Execute(onLostFocus);

                UIInput.current = null;
            }
            SaveToPlayerPrefs(mValue);
        }
    }
}
