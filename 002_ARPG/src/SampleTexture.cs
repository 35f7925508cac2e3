/*
 * Draws its texture into rect on every GUI pass once a texture is assigned; Sample3 sets both
 * fields.
 */
using UnityEngine;


public class SampleTexture : MonoBehaviour {

    public Texture2D texture;
    public Rect rect;

    protected void OnGUI()
    {
        if (texture == null) {
            return;
        }
        GUI.DrawTexture(rect, texture);
    }
}
