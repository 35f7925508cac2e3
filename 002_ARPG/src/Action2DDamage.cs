/*
 * Draws a damage or heal number from digit sprites, colored and scaled by type, with an optional
 * special-attack or plus icon, then hides it after a delay. With a negative down, the number
 * counts down by that amount over 30 frames. Each show increments id, so a coroutine left from an
 * earlier show sees a different id and leaves the newer number visible.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Action2DDamage : MonoBehaviour {
  public enum Type {
    Normal,     //白
    Weak,       //黄
    Strong,     //青
    Player,     //赤
    Recover,    //緑
    Special,    //紫
    Reduction,    //紫
    Num,        //数字の数
  }
  public Transform offset;
  public Animation anim;

  private const int max_num = 8;
  private static float last_time = 0;

  public GameObject[] nums;
  private UISprite[] sprites;
  private int num_num = 0;
  private float max_y;
  private Color[] color;
  private int id;

	void Awake () {
    if(sprites == null) {
      int num = nums.Length;
      sprites = new UISprite[num];
      for(int i = 0; i < num; i++) {
        sprites[i] = nums[i].GetComponent<UISprite>();
      }
      // Colors are indexed by Type, so the type passed to show must be below Num.
      color = new Color[7];
      color[0] = new Color(1, 1, 1);
      color[1] = new Color(1, 0.9f, 0);
      color[2] = new Color(0.19f, 0.62f, 1);
      color[3] = new Color(1f, 0.19f, 0.27f);
      color[4] = new Color(0, 1, 0.25f);
      color[5] = new Color(1, 0, 1);
      color[6] = new Color(0.82f, 0.33f, 1);
    }
    max_y = 200;
    id = 0;
	}
  
  public Vector3 show(int val, int type, bool sp, Vector3 pos, float t, bool plus, int down = 0, float bs = 1f) {
    // The starting value is kept for the countdown because the loop below uses up val.
    int num = val;
    if(sprites == null) {
      Awake();
    }
    // One size per type before Num; Reduction uses the neutral scale.
    float[] size = new float[] { 1, 1.2f, 0.8f, 0.8f, 0.8f, 2f, 1f };
    Color c = color[type];
    float scale = size[type] * (plus ? 0.35f : 0.5f) * bs;
    int n = 0;
    bool done = false;
    // Digits fill nums from the ones place up; e.g. 345 puts 5 in nums[0], 4 in nums[1] and 3 in
    // nums[2], giving n = 3, and 0 still shows one digit.
    for(int i = 0; i < max_num; i++) {
      GameObject obj = nums[i];
      if(done) {
        obj.SetActive(false);
      } else {
        obj.SetActive(true);
        obj.transform.localScale = new Vector3(1, 1, 1);
        int v = val % 10;
        val /= 10;
        UISprite sprite = sprites[i];
        sprite.spriteName = string.Format("NumberIcon_{0}", v);
        sprite.color = c;
        if(val <= 0) {
          n = num_num = i + 1;
          done = true;
          // The extra icon takes the slot after the last digit, only if one is free, and sp wins
          // over plus.
          if(n < max_num) {
            if(sp) {
              i = n;
              obj = nums[i];
              obj.SetActive(true);
              obj.transform.localScale = new Vector3(0.8f, 0.8f, 1);
              sprite = sprites[i];
              sprite.spriteName = "SpAttackIcon";
              sprite.color = c;
            } else if(plus) {
              i = n;
              obj = nums[i];
              obj.SetActive(true);
              obj.transform.localScale = new Vector3(1, 1, 1);
              sprite = sprites[i];
              sprite.spriteName = "NumberIcon_plus";
              sprite.color = c;
            }
          }
        }
      }
    }
    // Shifts the row left by digit count: for n = 3 this is -(8 - 3 + 8) * 30 = -390, or with plus
    // 3 * 60 + 240 = 420.
    float v_ = -(max_num - n + max_num) * 30;
    if(plus) {
      v_ = n * 60 + 240;
    }
    offset.localPosition = new Vector3(v_, 0, 0);
    transform.position = pos;
    transform.localScale = new Vector3(scale, scale, 1);
    float ntime = Time.realtimeSinceStartup;
    gameObject.SetActive(true);
    id++;
    if(down >= 0) {
      // Player damage plays one frame, then holds for 0.3 s before the animation continues.
      float stop = type == (int)Type.Player ? 0.3f : 0;
      StartCoroutine(delayShow(t, id, stop));
    } else {
      StartCoroutine(delayShowCountDown(t, id, num, down));
    }
    return offset.position;
  }

  void count_down(int val, bool last = false) {
    bool done = false;
    // Only the first num_num slots are rewritten, so the icon after the digits stays, and slots
    // past the new value's length are hidden.
    for(int i = 0; i < num_num; i++) {
      if(done) {
        GameObject obj = nums[i];
        obj.SetActive(false);
      } else {
        int v = val % 10;
        val /= 10;
        UISprite sprite = sprites[i];
        sprite.spriteName = string.Format("NumberIcon_{0}", v);
        if(val <= 0) {
          done = true;
        }
      }
    }
    if(last) {
      Color c = color[(int)Type.Reduction];
      for(int i = 0; i < max_num; i++) {
        UISprite sprite = sprites[i];
        sprite.color = c;
      }
    }
  }

  IEnumerator delayShowCountDown(float t, int d, int val, int down) {
    anim.Rewind();
    anim.Play();
    yield return new WaitForSeconds(0.3f);
    anim.Stop();
    int n = 30;
    int result = val + down;
    if(result < 0) { result = 0; }
    // The step is the total drop divided by 30, at least 1: val 100 with down -40 gives result 60
    // and dec 1, so 30 frames reach 70 and the last call jumps to 60 in the Reduction color.
    int dec = (val - result) / n;
    if(dec < 1) { dec = 1; }
    for(int i = 0; i < n; i++) {
      yield return 0;
      val -= dec;
      if(val < result) { break; }
      count_down(val);
    }
    yield return 0;
    count_down(result, true);
    anim.Play();
    yield return new WaitForSeconds(t);
    if(id != d) { yield break; }
    gameObject.SetActive(false);
  }

  IEnumerator delayShow(float t, int n, float stop) {
    anim.Rewind();
    if(stop > 0) {
      anim.Play();
      yield return 0;
      anim.Stop();
      yield return new WaitForSeconds(stop);
    }
    anim.Play();
    yield return new WaitForSeconds(t);
    if(id != n) { yield break; }
    gameObject.SetActive(false);
  }
}
