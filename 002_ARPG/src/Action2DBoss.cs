/*
 * Drives a boss HP bar made of two bars. thr jumps straight to the new HP, while thd drains toward
 * it a little each frame to show how much was lost. setHP sets the target and the drain speed, and
 * Update moves thd through updateGauge.
 */
using UnityEngine;

public class Action2DBoss : MonoBehaviour {
  public Animation anim;
  public Transform thr;
  public Transform thd;
  private Vector2 scale;
  private float hpr;
  private float hpd;
  private float speed = 0.005f;
  private bool init = true;

  void Awake() {
    if(init) {
      Vector3 scale = thd.localScale;
      this.scale = new Vector2(scale.x, scale.y);
      hpr = hpd = scale.x;
      init = false;
    }
  }

  void Update() {
    hpd = updateGauge(hpr, hpd, thd);
  }

  private float updateGauge(float r, float d, Transform t) {
    if(d > r) {
      d -= speed;
      if(d < r) { d = r; }
      t.localScale = new Vector3(d, scale.y, 1);
    }else
    if(d < r) {
      d += speed;
      if(d > r) { d = r; }
      t.localScale = new Vector3(d, scale.y, 1);
    }
    return d;
  }

  /*
   * val : ボスのHP
   * max : ボスの最大HP
   * once : 値が減った際に減少が見えるアニメーションを挟む
   */
  public void setHP(int val, int max, bool once) {
    if(init) { Awake(); }
    // The target width is the HP fraction times the bar's full width; e.g. 40 of 100 on a 1.0-wide
    // bar gives 0.4, and anything above the width thd shows now is ignored.
    float r = val / (float)max * scale.x;
    if(r > hpd) { return; }
    hpr = r;
    speed = (hpd - hpr) / 60;                       // 60FPSで約１秒足らずで減るように設定
    // With once, thd starts only half a step above the target, so the drain finishes almost at
    // once.
    if(once) { hpd = hpr + speed * 0.5f; }
    thr.localScale = new Vector3(hpr, scale.y, 1);
    anim.Play();
  }
}
