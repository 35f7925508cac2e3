/*
 * Plain field-only records. SSvBaseInfo groups a type code with a card, an item and a status
 * record, each null until assigned.
 */
using MaterialDataNS;
using UnityEngine;

public class SSvItemData
{
	public int std_id;

	public string name;

	public int nb_equip;

	public string flavor_text;

	public int rarity;

	public int price;

	public int type;

	public int num;
}
public class SSvBaseInfo
{
	public int type;

	public SSvCardData card;

	public SSvItemData item;

	public SSvStatusData status;
}
public class SSvStatusData
{
	public int std_id;

	public string name;

	public string info;
}
