/**
 *	SSvHairModel.
 *	@brief	ヘア型の位置調整パラメータ.
 */
public class SSvHairModel
{
	public int id;			// ID.
	public string name;		// 未使用
	public string model;	// 未使用
	public int gender;		// 性別(0:女性, 1:男性)
	/// <summary>
	/// 0 attaches the hair to the bone; 1 places it under a folder bone.
	/// </summary>
	public int cloth_bone;	// 子Bone指定[0：ATTACH、1：FOLDER]
	
}
