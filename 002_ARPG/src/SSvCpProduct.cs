/// <summary>
/// Server record for a CP product: price, CP amounts granted and bundled presents.
/// </summary>
public class SSvCpProduct
{
	public string product_id;

	public string item_name;

	public int price;

	public int add_cp_buy;

	public int add_cp_free;

	public int group_id;

	public SSvCpPrizepackPresent[] prizepack_present_list;
}
