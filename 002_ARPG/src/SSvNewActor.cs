/**
 *	SSvNewActor.
 *	@brief	キャラクター初期作成のパラメータ.
 */
public class SSvNewActor
{
	/// <summary>
	/// The server sends this when a character is first created; reward holds the tutorial rewards.
	/// </summary>
	public SSvActor			actor;		// キャラクターの基本情報
	public SSvEquipData		equip;		// キャラクターの装備
	public SSvRewardData[]	reward;		// チュートリアル報酬
}
