/**
 *	SSvEditActor.
 *	@brief	キャラクター編集のパラメータ.
 */
public class SSvEditActor
{
	/// <summary>
	/// Same actor, equipment and reward shape as SSvNewActor, plus money.
	/// </summary>
	public SSvActor actor;
	public SSvEquipData equip;
	public SSvRewardData[] reward;
	public int money;
}
