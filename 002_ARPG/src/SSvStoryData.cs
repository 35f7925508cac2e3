/**
 *	SSvStoryData.
 *	@brief	ストーリー参照メニューのトップデータ.
 */
public class SSvStoryTopNode
{
	/// <summary>
	/// The story menu is three levels deep, chapter, episode and part, and any level can hold its
	/// own leaf stages.
	/// </summary>
	public string name;				// ストーリー参照メニューのトップの子階層「章」
	public SSvStoryLeaf[] leaf;		// ストーリー視聴用のステージデータ
	public SSvStoryMiddleNode[] node;	// ストーリー参照メニューの次の子階層「話」
}

/**
 *	SSvStoryMiddleNode.
 *	@brief	ストーリー参照メニューの次データ.
 */
public class SSvStoryMiddleNode
{
	public string name;				// ストーリー参照メニューの子階層「話」
	public SSvStoryLeaf[] leaf;		// ストーリー視聴用のステージデータ
	/// <summary>
	/// The middle level's children are bottom nodes, which have leaves only and no further nodes.
	/// </summary>
	public SSvStoryBottomNode[] node;	// ストーリー参照メニューの次の子階層「パート」
}

/**
 *	SSvStoryBottomNode.
 *	@brief	ストーリー参照メニューの末端データ.
 */
public class SSvStoryBottomNode
{
	public string name;				// ストーリー参照メニューの末端「パート」
	public SSvStoryLeaf[] leaf;		// ストーリー視聴用のステージデータ
}

/**
 *	SSvStoryLeaf.
 *	@brief	ストーリー視聴用のステージデータ.
 */
public class SSvStoryLeaf
{
	public string name;		// ストーリー参照用のステージ名
	/// <summary>
	/// Types 1 and 2 are newer ADV types; a client that does not know them must still handle them.
	/// </summary>
	public int type;		// ADVのタイプ(0:標準, 1:ミニゲーム(new), 2:ホームイベント(new))
	public int std_id;		// ADVのstrid
	public string url;		// 未使用
}
