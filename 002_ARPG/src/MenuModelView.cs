/*
 * Lets the player turn and zoom a target model by dragging. Horizontal drag rotates it about Y,
 * vertical drag changes a uniform scale clamped between MinScale and MaxScale, and an optional Y
 * offset follows the scale. Enabling or starting puts the shared actor into its stand animation;
 * SetEnd hides the view once.
 */
using UnityEngine;

public class MenuModelView : MenuBase
{
	public Transform TargetModel;
	private float ModelScale;
	public float MinScale = 1.0f;
	public float MaxScale = 2.3f;
	public float YOffsetDuringDrag = 0.0f;

	public float maxScale { get { return this.MaxScale; } }

	/// <summary>
	/// Multiplier applied to every drag delta, for both rotation and scale.
	/// </summary>
	private float pixadj = 1.0f;		// retina対応

	public void SetEnd()
	{
		// Only the first SetEnd after enabling hides the object; m_isDecide stays true afterwards
		// until OnEnable or Start clears it.
		if (!m_isDecide)
		{
			this.SetEndAnim();
		}
		m_isDecide = true;
	}

	private void SetBeginAnim()
	{
		CommonActor cActor = MonoSingleton<CommonActor>.GetInstance();
		cActor.SetAnimStand();
	}

	private void SetEndAnim()
	{
		m_isDecide = false;

		this.gameObject.SetActive(false);
	}

	void OnEnable()
	{
		m_isDecide = false;
		// The starting scale is read from the model's X scale each time the view is enabled.
		this.ModelScale = TargetModel.localScale.x;

		SetBeginAnim();
	}

	void OnDrag(Vector2 delta)
	{
		this.TargetModel.Rotate(0f, -delta.x * pixadj, 0f);
		// Every 100 pixels of vertical drag changes the scale by 1.0, e.g. 1.5 plus 80 pixels
		// reaches the 2.3 maximum.
		this.ModelScale += delta.y * pixadj * 0.01f;
		if (this.ModelScale < this.MinScale)
		{
			this.ModelScale = this.MinScale;
		}
		if (this.ModelScale > this.MaxScale)
		{
			this.ModelScale = this.MaxScale;
		}
		this.TargetModel.localScale = new Vector3(this.ModelScale, this.ModelScale, this.ModelScale);

		DragOffsettingY();
	}

	void DragOffsettingY()
	{
		if (this.YOffsetDuringDrag != 0.0f)
		{
			// The Y position is overwritten, not added to: scale 2.3, MaxScale 2.3 and
			// YOffsetDuringDrag 50 give 1.3 / 2.3 × 50 ≈ 28.3. At scale 1.0 the Y is 0.
			float offset = (this.ModelScale - 1.0f) / this.MaxScale;
			Vector3 offsetPos = transform.localPosition;
			offsetPos.y = this.YOffsetDuringDrag * offset;
			transform.localPosition = offsetPos;
		}
	}

	public float GetScale()
	{
		return this.ModelScale;
	}

	public void SetScale(float scale)
	{
		// Applies the same clamping and Y offset as dragging, so a stored scale comes back within
		// range.
		this.ModelScale = scale;
		if (this.ModelScale < this.MinScale)
		{
			this.ModelScale = this.MinScale;
		}
		if (this.ModelScale > this.MaxScale)
		{
			this.ModelScale = this.MaxScale;
		}
		this.TargetModel.localScale = new Vector3(this.ModelScale, this.ModelScale, this.ModelScale);

		DragOffsettingY();
	}

	// Use this for initialization
	void Start()
	{
		m_isDecide = false;
		SetBeginAnim();
	}

	// Update is called once per frame
	void Update()
	{

	}
}
