/*
 * A selectable card or item slot that tells a notify object, through SendMessage, whether it was
 * tapped or held. Pressing starts a timer in Update. Holding past 0.5 s sends DetailCard at once,
 * a shorter press sends SelectCard on release, and a drag cancels both. SetNotify must be called
 * before the first press, and the sort properties read the stored item data.
 */
using UnityEngine;

public class SelBaseCardTarget : Base
{
	private int m_id = -1;
	private CardData m_data;
	private ItemData m_item;
	public GameObject m_goFocus;

	private bool isEnableSelect = true;
	private bool isEnableDetail = true;

	private GameObject	OnClickNotify;
	private float		PressTimer;
	private bool		PressFlag;

	public void	OnPress( bool isDown ){
		if(isDown){
			PressFlag = true;
			PressTimer = 0;
		}
		else if(PressFlag){
			// A release while still flagged normally comes before 0.5 s, so SelectCard is sent. If
			// detail is disabled, Update clears the flag at 0.5 s and the release sends nothing.
			if(PressTimer > 0.5f && isEnableDetail)
				OnClickNotify.SendMessage("DetailCard",m_id);
			else if(isEnableSelect)
				OnClickNotify.SendMessage("SelectCard",m_id);

			PressFlag = false;
			PressTimer = 0;
		}
	}

	void OnDrag(){
		PressFlag = false;
		PressTimer = 0;
	}

	public void SetNotify(GameObject _tgt){
		OnClickNotify = _tgt;
	}

	public void SetId(int _id)
	{
		m_id = _id;
	}
	public int GetId(){
		return m_id;
	}
	public void SetData(CardData _data){
		m_data = _data;
	}
	public CardData GetData()
	{
		return m_data;
	}

	public void SetItemData(ItemData _item)
	{
		m_item = _item;
	}
	public ItemData GetItemData(){
		return m_item;
	}

	public void SetEnableSelect(bool _flg){
		isEnableSelect = _flg;
	}

	public void SetEnableDetail(bool _flg){
		isEnableDetail = _flg;
	}

	// Use this for initialization
	void Start () {
		PressFlag = false;
		PressTimer = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if(PressFlag){
			PressTimer += Time.deltaTime;

			// The hold fires without waiting for release; clearing the flag stops the release from
			// also selecting.
			if(PressTimer > 0.5f){
				if(isEnableDetail)
					OnClickNotify.SendMessage("DetailCard",m_id);

				PressFlag = false;
				PressTimer = 0;
			}
		}
	}
	
	/// <summary>
	/// sortGetTime reads the same stdId as sortStdId, and sortEvo and sortAttr are fixed at 0. The
	/// others need item data to be set.
	/// </summary>
	public int sortGetTime
	{
		get { return m_item.stdId; }
	}
	public int sortType
	{
		get { return (int)m_item.type; }
	}
	public int sortRarity
	{
		get { return (int)m_item.rarity; }
	}
	public int sortStdId
	{
		get { return m_item.stdId; }
	}
	public int sortEvo
	{
		get { return 0; }
	}
	public int sortAttr
	{
		get { return 0; }
	}

	public void SetFocus(bool _isFocus)
	{
		m_goFocus.SetActive(_isFocus);
	}
}
