/*
 * Orbits the camera around a point from a pitch/yaw pair and distance dist: Update turns mouse
 * input into zoom, rotation or pan, and move rebuilds the position and look direction. A drag is
 * previewed from its press point every frame and only committed to rot or base_pos on release.
 */
using UnityEngine;
using System;

public class ActionViewerCamera : MonoBehaviour {

	//**カメラのデフォルトの値
	public float dist;
	public Vector2 base_pos;
	private Vector2 pos;
	private Vector2 rot;
	
	//**マウスのポジションの値
	private Vector2 start;
	
	//**ドラッグしているかどうかの値
	private bool drag = false;
	private bool shift = false;

	private float x;

	void Start(){
		
		//**デフォルト値を代入
		rot = new Vector2(0,Mathf.PI);
		pos = base_pos;
		
		//**初期値をfalseにしておく
		drag = false;
		shift = false;
		
		//**update前に一回移動しておく
		move(rot);
		x = camera.pixelRect.x;
	}
	
	// ----------------------------
	// カメラの操作
	// 
	//mouse 0	:	左クリック
	//mouse 1	：	右クリック
	//leftshift + left,right	：	カメラから見て左右上下
	// ----------------------------
	
	void Update (){

		//**左コントロールを押している間、拡大縮小
		if(!drag && Input.GetKey(KeyCode.LeftControl)){
			// Each frame the left button grows dist by 2 percent and the right button shrinks it
			// by the same factor; the early return keeps a drag from starting while Ctrl is held.
			float a = ( (Input.GetMouseButton(0)) ? 1.02f : 
				       ((Input.GetMouseButton(1)) ? 1.0f / 1.02f : 
				     1.0f ) );
			dist *= a;

			move(rot);
			return;	//不正防止のためにreturn;
		}

		//**ドラッグスタート時の判定
		if(Input.GetMouseButtonDown(0)){

			// Only presses right of the viewport's left edge start a drag, and Shift is read once
			// here, so it fixes the mode for the whole drag.
			if(Input.mousePosition.x > x) {
				start = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
				drag = true;
				shift = Input.GetKey(KeyCode.LeftShift);
			}
		}
      
		//**ドラッグしている時の判定

		if(drag){
			Vector2 r = rot;

			if(shift){
				//**カメラの位置(mainCamera.transform)の読込
				pos.x = base_pos.x - (Input.mousePosition.x - start.x) *0.001f;
				pos.y = base_pos.y - (Input.mousePosition.y - start.y) *0.001f;
			}else {
				r.y = rot.y + (Input.mousePosition.x - start.x) *0.003f;
				r.x = rot.x - (Input.mousePosition.y - start.y) *0.003f;
			}

			move(r);

			//**ドラッグを離したときの判定
			if( Input.GetMouseButtonUp(0) ){
				if(shift){
					base_pos = pos;
				}else {
					rot = r;
				}
				drag = false;
				shift = false;
			}
		}
	}

	private void move(Vector2 r) {
		// Pitch r.x splits dist into the horizontal radius a and the height d, and yaw r.y turns a
		// around the vertical axis.
		float a = Mathf.Cos(r.x) * dist;
		float d = Mathf.Sin(r.x) * dist;
		float c = Mathf.Sin(r.y);
		float b = Mathf.Cos(r.y);
		transform.position = new Vector3( c*a, d + pos.y, b*a);
		transform.LookAt(new Vector3(-b*pos.x, pos.y, c*pos.x));
	}

	void OnGUI() {
		GUILayout.BeginArea (new Rect(880f,100f,60f,100f));
		try{
			GUILayout.Label("Distance");
			dist = float.Parse(GUILayout.TextField(dist.ToString()));
		}catch(Exception e){
			Dorbetor.Log.e(e.Message);
		}
		GUILayout.EndArea();
	}
}
