/*
 * Records which menu mode the player picked. Each SetSel method stores its mode and hides this
 * object, GetMode reads the choice, and enabling the object resets it to NO.
 */
using UnityEngine;

public class TrainSelMode : Base
{
	private MenuController.MODE m_mode;
	
	void OnEnable()
	{
		m_mode = MenuController.MODE.NO;
	}

	public void SetSelTrain()
	{
		m_mode = MenuController.MODE.TRAIN;
		gameObject.SetActive(false);
	}

	public void SetSelEvolution()
	{
		m_mode = MenuController.MODE.EVOLUTION;
		gameObject.SetActive(false);
	}

	public void SetSelAddon()
	{
		m_mode = MenuController.MODE.ADDON;
		gameObject.SetActive(false);
	}

	public void SetSelPharmacy()
	{
		m_mode = MenuController.MODE.PHARMACY;
		gameObject.SetActive(false);
	}

	public void SetSelMagic()
	{
		m_mode = MenuController.MODE.MAGIC;
		gameObject.SetActive(false);
	}

	public void SetSelEquip()
	{
		m_mode = MenuController.MODE.EQUIP;
		gameObject.SetActive(false);
	}

	public void SetSelGacha()
	{
		m_mode = MenuController.MODE.GACHA;
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Loads the Map scene and leaves the mode unchanged.
	/// </summary>
	public void SetChangeMap()
	{
		Dorbetor.Scene.LoadLevel("Map", false);
	}
	
	public MenuController.MODE GetMode()
	{
		return m_mode;
	}
}
