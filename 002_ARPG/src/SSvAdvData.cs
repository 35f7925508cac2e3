/**
 *	SSvAdvData.
 *	@brief	進行中ADV情報.
 */
public class SSvAdvData
{
	public int dungeon_id;		// クエスト判定用の情報
	public int type;			// ADVの種類
	/// <summary>
	/// 0 starts the ADV from the beginning and 1 resumes it.
	/// </summary>
	public int step;			// ADVの進行状態(0:最初から,1:再開)
	public int command;			// コマンド
	public int wait_tap;		// タップ判定
	public string chara_name;	// セリフ左上の名前
	public int font_size;		// 文字のフォントサイズ
	public string message;		// セリフ文字列
	public string texture;		// 背景/顔画像
	public int texture_reverse;	// 背景/顔画像反転フラグ
	public string sound;		// BGM/SE/VOICE
	public int effect;			// エフェクト

}
