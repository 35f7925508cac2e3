/*
 * Shows the one combo-timing marker in obj that matches id and hides it after the animation clip's
 * length in real time, so time scale does not stretch it.
 */
using UnityEngine;

public class Action2DComboTiming : MonoBehaviour {
	public GameObject[] obj;
	public Animation anim;
    private float time = 0;
    private bool activated = false;
    private float length = -1;

    void Awake()
    {
        length = anim.clip.length;
    }

    public void show(int id, Vector3 pos)
    {
        // length is -1 until Awake runs, so a call to show made first reads the clip length here.
        if (length < 0)
        {
            Awake();
        }
        gameObject.SetActive(true);
        for (int i = 0; i < obj.Length; ++i)
        {
            obj[i].SetActive(i == id);
        }
        time = Time.realtimeSinceStartup + length;
        anim.Rewind();
        anim.Play();
        activated = true;

        if (id == 0)
        {
            ActionSoundPlayer.get().Play(166);
        }
    }

    void Update()
    {
        if (activated && Time.realtimeSinceStartup > time)
        {
            gameObject.SetActive(false);
            for (int i = 0; i < obj.Length; ++i)
            {
                obj[i].SetActive(false);
            }
            activated = false;
        }

    }
}
