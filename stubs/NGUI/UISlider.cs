// Stand-in for NGUI's UISlider (NGUI, not available here): a progress bar the user drags; dragging is done by the game's own code here.
public class UISlider : UIProgressBar
{
}
