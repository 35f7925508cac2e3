/**
 *	SSvLockCard.
 *	@brief	ロックカード情報.
 */
public class SSvLockCard
{
	public long uniq_id;		// ポータルカードのユニークID
	/// <summary>
	/// Uses the same 0/1 encoding as SSvCardData.is_lock.
	/// </summary>
	public int is_lock;			// ロックの状態(0:解除, 1:ロック)
}
