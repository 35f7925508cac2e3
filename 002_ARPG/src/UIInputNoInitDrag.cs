/*
 * An input field that ignores press, select and drag until it is clicked. The first click
 * simulates a press, a select and a release. On deselection it submits unless Enter or Return is
 * held, then goes back to ignoring input.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIInputNoInitDrag : UIInput
{
    bool mIsPicked = false;
    public List<EventDelegate> onLostFocus = new List<EventDelegate>();
    void OnClick()
    {
        if(!mIsPicked)
        {
            // The flag is set before the simulated events because the overrides below drop every
            // event while it is false.
            mIsPicked = true;
            OnPress(true);
            OnSelect(true);
            OnPress(false);
        }
    }
    protected override void OnPress (bool isPressed){
        if(mIsPicked)
        {
            base.OnPress(isPressed);            
        }
    }
    protected override void OnSelect (bool isSelected){
        if(mIsPicked)
        {
            base.OnSelect(isSelected);
            if(!isSelected){
                // Submit is skipped here while Enter or Return is held during deselection.
                bool kp = UnityEngine.Input.GetKey(KeyCode.KeypadEnter) || UnityEngine.Input.GetKey(KeyCode.Return);
                if(kp)
                {
                }else
                    Submit();
                // Resetting the flag means the next interaction again needs a click before the
                // base input reacts.
                mIsPicked = false;
            }
        }
    }
    protected override void OnDrag (Vector2 delta){
        if(mIsPicked)
        {
            base.OnDrag(delta);
        }
    }
}
