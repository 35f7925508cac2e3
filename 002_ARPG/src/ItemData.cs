/*
 * Holds one item's master fields, filled from a server item record or copied field by field, and
 * builds its small, medium and large icon file names from stdId.
 */
using UnityEngine;
using PhotonHashtableEx;
using PVPHashtableEx;

public class ItemData
{
	public enum TYPE
	{
		NO,
		MATERIAL,//1:素材
		EQUIP_ITEM,//2:装備用アイテム（素材）
		EQUIP_MAGIC,//3:装備用アイテム（魔法石）
		BOOST,//4:ブースト
		SPECIAL,//特殊じゃ
		EVENT,
		NO_VIEW,
	}

	public int stdId;
	public string name;
	public ItemData.TYPE type;
	public int nbEquip;
	public string flavorText;
	public CardData.RARITY rarity;
	public int price;
	public int num;

	public ItemData(SSvItemData src)
	{
		stdId = src.std_id;
		name = src.name;
		// The casts keep whatever integer the server sends, so a value outside the enum's members
		// still yields a value without error.
		type = (ItemData.TYPE)src.type;
		nbEquip = src.nb_equip;
		flavorText = src.flavor_text;
		rarity = (CardData.RARITY)src.rarity;
		price = src.price;
		num = src.num;
	}

	/// <summary>
	/// Like the first constructor, but num is not copied and stays 0; _isBase is never read.
	/// </summary>
	public ItemData(SSvItemData src, bool _isBase)
	{
		stdId = src.std_id;
		name = src.name;
		type = (ItemData.TYPE)src.type;
		nbEquip = src.nb_equip;
		flavorText = src.flavor_text;
		rarity = (CardData.RARITY)src.rarity;
		price = src.price;
	}

	public ItemData()
	{
	}

	#region -- コピー

	/// <summary>
	/// A null data throws when its first field is read.
	/// </summary>
	public static ItemData Instantiate(ItemData data)
	{
		return new ItemData
		{
			stdId = data.stdId,
			name = data.name,
			type = data.type,
			nbEquip = data.nbEquip,
			flavorText = data.flavorText,
			rarity = data.rarity,
			price = data.price,
			num = data.num,
		};
	}
	#endregion

	public string fileIconS	{
		get {
			// For stdId 120 this yields "card_s_120".
			return "card_s_" + stdId;
		}
	}
	public string fileIconM	{
		get {
			return "card_m_" + stdId;
		}
	}
	public string fileIconL	{
		get {
			return "card_l_" + stdId;
		}
	}
}
