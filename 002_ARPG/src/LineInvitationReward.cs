/*
 * Wraps one invitation-reward entry that sits under a given root Transform. The constructor finds
 * the count label, message label, "sumi" object and item texture by child name, and each setter
 * writes to one of those widgets. The invitation count is also kept in a field, so
 * GetInvitationNum returns the last value passed to SetInvitationNum, or 0 before any call.
 */
using UnityEngine;

/// <summary>
/// 招待リワードのデータの保持とセットをしているクラス
/// </summary>
public class LineInvitationReward
{

    /// <summary>ルートとなるTransform</summary>
    private Transform mRoot;

    /// <summary>招待人数のデータ</summary>
    private int mInvitationNum;

    /// <summary>招待人数テキスト</summary>
    private UILabel mInvitationNumLabel;

    /// <summary>メッセージテキスト</summary>
    private UILabel mMessage;

    /// <summary>もらった後に表示するオブジェクト</summary>
    private GameObject mDone;

    /// <summary>アイテムの画像</summary>
    private UITexture mTexture;


    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="transfrom">ルートとなるTransform</param>
    public LineInvitationReward(Transform transfrom)
    {

        mRoot = transfrom;
        // Each child is looked up once, here, with BrutalFind, so the root must already contain
        // Num, RewardContent, sumi and ItemTex when the object is constructed.
        mInvitationNumLabel = mRoot.BrutalFind("Num").GetComponent<UILabel>();
        mMessage = mRoot.BrutalFind("RewardContent").GetComponent<UILabel>();
        mDone = mRoot.BrutalFind("sumi").gameObject;
        mTexture = mRoot.BrutalFind("ItemTex").GetComponent<UITexture>();

    }

    /// <summary>
    /// 招待人数のセット
    /// </summary>
    /// <param name="num">招待人数</param>
    public void SetInvitationNum(int num)
    {
        mInvitationNum = num;
        mInvitationNumLabel.text = num.ToString();
    }

    /// <summary>
    /// メッセージのセット
    /// </summary>
    /// <param name="message">メッセージ</param>
    public void SetMessage(string message)
    {
        mMessage.text = message;
    }

    /// <summary>
    /// 受け取り済み表示のセット
    /// </summary>
    /// <param name="val">true/false</param>
    public void SetDone(bool val)
    {
        // The done marker and the item image are shown in opposition: true shows "sumi" and hides
        // the texture, and false does the reverse.
        mDone.SetActive(val);
        mTexture.gameObject.SetActive(!val);
    }

    /// <summary>
    /// 画像の取得
    /// </summary>
    /// <param name="id">画像ID</param>
    public void SetTexture(int id)
    {
        // Hands mTexture and a path built from the id to a TextureAssetCallBack; for example, id
        // 12 gives "Card/card_s_12.png".
        TextureAssetCallBack cb = new TextureAssetCallBack(ref mTexture
                                                                             , string.Empty
                                                                             , "Card/card_s_" + id + ".png");
    }

    /// <summary>
    /// 招待人数の取得
    /// </summary>
    /// <returns>招待人数</returns>
    public int GetInvitationNum()
    {
        return mInvitationNum;
    }
}
