/**
 *	SSvAutoWord.
 *	@brief	定型文情報.
 */
public class SSvAutoWord
{
	/**	定型文の識別ID. */
	public int		id		= 0;
	/**	定型文のタイトル. */
	public string	title	= null;
	/**	定型文の本文. */
	public string	msg		= null;

	/** 定型文機能の有効/無効 (0:無効, 1:有効) */
	public int 		toggle 	= 0;
}
