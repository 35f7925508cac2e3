/**
 *	SSvFaceModel.
 *	@brief	顔型の表情パラメータ.
 */
public class SSvFaceModel
{
	public int id;			// フェイスタイプID
	public string name;		// 未使用
	public string model;	// 未使用
	/// <summary>
	/// Faces are filtered by gender with the same 0/1 codes as the actor.
	/// </summary>
	public int gender;		// 性別(0:女性, 1:男性)
}
