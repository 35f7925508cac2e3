/// <summary>Holds the order (quest order) the player is working on.</summary>
public class OrderDataManager
{
	public OrderData CurrentOrder;
}
