/**
 *	SSvActor.
 *	@brief	キャラクターデータ情報.
 */
public class SSvActor
{
	public long  id;			// ID
	public int   user_id;		// 所有者ユーザーID
	public string name;			// 名前
	/// <summary>
	/// Gender codes are the same in SSvHairModel, SSvFaceModel and SSvActor.
	/// </summary>
	public int   gender;		// 性別(0:女性, 1:男性)
	public int   weapon_stdid;	// 武器のチュートリアル初期値
	public int   hair_style;	// ヘアースタイル
	public int   hair_color;	// ヘアーカラー
	public int   face_style;	// フェイススタイル
	public int   skin_color;	// スキンカラー
	public int   eye_color;		// アイカラー
}

/**
 *	SSvActorDetail.
 *	@brief	キャラクターの詳細データ情報.
 */
public class SSvActorDetail
{
	public long id;				// ID
	public int weapon_stdid;	// 武器strid
	public string name;			// キャラクターの名前
	public int atk;				// キャラクターの物理攻撃力
	public int def;				// キャラクターの物理防御力
	public int matk;			// キャラクターの魔法攻撃力
	public int mdef;			// キャラクターの魔法防御力
}
