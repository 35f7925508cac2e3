/*
 * An enemy HP bar shown for 2 seconds of real time after each hit. hp_r snaps to the new fraction
 * and hp drains toward it over about 40 frames. Once hpr reaches 0, later setHP calls are ignored,
 * as are values above the shown bar.
 */
using UnityEngine;

public class Action2DEnemyGauge : MonoBehaviour {
  public Transform hp_r;
  public Transform hp;
  public UISprite attr;
  private float time = 0;
  private bool activated = false;
  private float hpr = 1;
  private float hpd = 1;
  private float max = 100;
  private float speed = 0.01f;

	void Awake () {
    setActive(false);
	}
	
	void Update () {
    if(activated) {
      if(time < Time.realtimeSinceStartup) {
        setActive(false);
      } else {
        hpd = updateGauge(hpr, hpd, hp);
      }
    }
	}

  void setActive(bool flg) {
    activated = flg;
    gameObject.SetActive(flg);
  }

  float updateGauge(float r, float d, Transform t) {
    if(d > r) {
      d -= speed;
      if(d < r) { d = r; }
      t.localScale = new Vector3(d, 1, 1);
    } else
    if(d < r) {
      d += speed;
      if(d > r) { d = r; }
      t.localScale = new Vector3(d, 1, 1);
    }
    return d;
  }

  public void setAttribute(int n) {
    string[] tbl = new string[]{
      "IconNeutral",
      "IconStorm",
      "IconFire",
      "IconWater",
      "IconDark",
      "IconHoly",
      "IconNeutral"
    };
    // Wraps out-of-range indexes; 0 and 6 both give the neutral icon.
    n %= tbl.Length;
    attr.spriteName = tbl[n];
  }

  public void setMaxHP(int val) {
    max = val;
  }

  public void setHP(int val) {
    if(hpr == 0) {
      return;
    }
    // The bar shows a fraction of max; e.g. 40 of 100 on a full bar sets speed to 0.6 / 40 =
    // 0.015.
    float n = val / max;
    if(n > hpd) {
      return;
    }
    hpr = n;
    speed = (hpd - hpr) / 40;
    hp_r.localScale = new Vector3(hpr, 1, 1);
    time = 2 + Time.realtimeSinceStartup;
    setActive(true);
  }

  public bool isActive() {
    return activated;
  }

  public void death() {
    if(activated && hpr > 0) {
      setHP(0);
    }
  }
}
