/*
 * Lets the player spin and zoom a 3D model by dragging, and fits the 3D camera and the drag
 * collider to the screen area right of a left-hand panel. OnDrag turns horizontal drag into a turn
 * around Y and vertical drag into a uniform scale kept within 1 to MaxScale. SetScale applies the
 * same limits to a value set from outside. Both then call DragOffsettingY, which moves this
 * object's local Y in step with the zoom. SetScreenParam runs from Start, and every frame too when
 * executeInUpdate is set; SetEnd hides the object, and enabling it again clears the decided flag
 * and replays the open tween.
 */
using UnityEngine;

public class EquipModelView : MenuBase
{
	//モデルを扱う
	public Transform TargetModel;

	//ドラッグ用のBox 
	public BoxCollider DragBoxCollider;

    public bool executeInUpdate;

    // 2D Camera
    public Camera Cam2D;

    // 3D Camera
    public Camera Cam3D;

    /** デバイスによるピクセル調整値 */
	private float pixadj = 1f;

	/** モデルの拡大率 */
	private float ModelScale = 1f;
	/** 最大の拡大率 */
	private float MaxScale = 2.3f;

	/** 左のメニューパネル幅 */
    public float offsetLeft = 665f;

	//TweenAnim 
	public UITweener ActiveTweener;

	/**
	 * Accessor that MaxScale
	 */
	public float maxScale
	{
		get { return MaxScale; }
	}

	//-------------------------------------------
	//公開関数
	//-------------------------------------------
	//開始
	public void SetBegin()
	{
		gameObject.SetActive( true );
	}

	//終了
	public void SetEnd()
	{
		if( m_isDecide == false )
		{
			SetEndAnim();
		}
		
		m_isDecide = true;
	}

	/** アニメーションオープン */
	private void SetBeginAnim()
	{

		if( ActiveTweener != null )
		{
			ActiveTweener.ResetToBeginning();
			ActiveTweener.Play( true );
		}
	}

	//アニメーションクローズ
	private void SetEndAnim()
	{
		m_isDecide = false;
		gameObject.SetActive( false );
    }

    void OnEnable()
    {
        m_isDecide = false;
        //アニメーションセット、開始
        SetBeginAnim();
    }

    /** 装備選択画面上でのドラッグから呼ばれる */
	private void OnDrag( Vector2 delta )
	{
		// A drag to the right (positive x) turns the model by a negative angle; pixadj sets how
		// many degrees one screen pixel gives.
		TargetModel.Rotate( 0f , -delta.x * pixadj , 0f );

		// 100 adjusted pixels of vertical drag change the scale by 1; for example delta.y 50 with
		// pixadj 1 adds 0.5 before the limits below are applied.
		ModelScale += delta.y * pixadj * 0.01f;

		if( ModelScale < 1f )
		{
			ModelScale = 1f;
		}
		if( ModelScale > MaxScale )
		{
			ModelScale = MaxScale;
		}
		TargetModel.localScale = new Vector3( ModelScale , ModelScale , ModelScale );
        DragOffsettingY();
	}

    private void DragOffsettingY()
    {
        // With a zero offset the position is left alone, so a Y set elsewhere is kept.
        if (YOffsetDuringDrag != 0f)
        {
            // The ratio is (scale - 1) / MaxScale, so at scale 1 y becomes 0, and at the full 2.3
            // it is 1.3 / 2.3, about 0.57, giving roughly 57% of YOffsetDuringDrag.
            float ratio = (ModelScale - 1f) / MaxScale;
            // This moves this view's own transform, not TargetModel.
            Vector3 pos = transform.localPosition;
            pos.y = YOffsetDuringDrag * ratio;
            transform.localPosition = pos;
        }
    }

    public float GetScale()
    {
        return ModelScale;
    }
    /// <summary>
    /// A value from outside is limited the same way as a drag, e.g. 3 becomes 2.3 and 0.5 becomes
    /// 1, before scale and Y offset are applied.
    /// </summary>
    public void SetScale(float scale)
    {
        ModelScale = scale;

        if (ModelScale < 1f)
        {
            ModelScale = 1f;
        }
        if (ModelScale > MaxScale)
        {
            ModelScale = MaxScale;
        }
        TargetModel.localScale = new Vector3(ModelScale, ModelScale, ModelScale);
        DragOffsettingY();
    }
    public float YOffsetDuringDrag;

	/** Use this for initialization */
	void Awake () 
	{

	}

	void Start()
	{
		m_isDecide = false;

        SetScreenParam();

		//アニメーションセット、開始
		SetBeginAnim();
	}

	/// <summary>
	/// DragBox has been changed. Reflect it.
	/// </summary>
	void SetScreenParam()
	{
		pixadj = NGUITools.FindInParents<UIRoot>( gameObject ).pixelSizeAdjustment;
		{
			// hackLeft turns offsetLeft UI units into a viewport fraction; with a screen 1280 wide
			// and pixadj 1 it is 665 / 1280, about 0.52, so the 3D camera starts about half way
			// across.
			float hackLeft = offsetLeft / ((float)Screen.width * pixadj);
			Rect r = new Rect (Cam2D.rect.x + hackLeft, Cam2D.rect.y,
				Cam2D.rect.width - hackLeft, Cam2D.rect.height);
			Cam3D.rect = r;
			// The box is as wide as the 3D viewport in UI units, and its center sits half a width
			// to the left, so its right edge lies on this object's origin.
			DragBoxCollider.size = new Vector3 (Screen.width * pixadj * r.width,
				DragBoxCollider.size.y, DragBoxCollider.size.z);
			DragBoxCollider.center = new Vector3 (DragBoxCollider.size.x * -0.5f, DragBoxCollider.center.y,
				DragBoxCollider.center.z);
		}

	}

	/** アップデート */
	void Update()
    {

        // When set, layout is recomputed each frame and so follows screen size changes.
        if (executeInUpdate)
        {
            SetScreenParam();
        }
	}
}
