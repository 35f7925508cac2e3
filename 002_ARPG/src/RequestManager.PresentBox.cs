/*
 * Lists the present box and claims presents from it, keeping UserStatus.mPresentDatas in step with
 * the server. Claiming all or one present both go through AcceptPresentList, which sends ids in
 * batches of at most 40, adds every returned reward to UserStatus and removes the claimed ids from
 * the cached list. The claim-all path decides up front which presents fit by comparing the card
 * stock count against warehouse size, so the list has to have been loaded by RequestPresentBox
 * first.
 */
using System.Collections.Generic;

/// <summary>
/// プレゼントBOXクエスト
/// </summary>
public partial class RequestManager : MonoSingleton<RequestManager>
{
    /// <summary>
    /// プレゼントボックスに有る項目を返す
    /// </summary>
    /// <param name="_isUseCw"></param>
    public void RequestPresentBox(bool _isUseCw = true)
    {
        const string KEY = "ReqPresentBox";

        if (isCheck(KEY))
        {
            return;
        }
        addCheck(Checker.Read, KEY);

        Singleton<UserStatus>.GetInstance().mPresentDatas = null;

        Dorbetor.Log.i(name + ": Request PresentBoxList");
        ServerComm.Request<PresentListResponse>(
            PresentListRequest.Create(),
            (_data) =>
            {
                UserStatus user = Singleton<UserStatus>.GetInstance();

                user.mPresentDatas = new List<PlayerData.PresentData>();
                for (int i = 0, iMax = _data.present_list.Length; i < iMax; ++i)
                {
                    user.mPresentDatas.Add(new PlayerData.PresentData(_data.present_list[i]));
                }
                // The home badge count, when that object exists, is set to the number of presents
                // just loaded.
                if (user.playerHomeBatch != null)
                {
                    user.playerHomeBatch.nbPresent = user.mPresentDatas.Count;
                }

                delCheck(KEY);
                Dorbetor.Log.i("Received PresentBoxList :");
            },
            (res) =>
            {
                Dorbetor.Log.e(">>> Reques PresentBoxList Failure = " + (res.exception != null ? res.exception.Message : string.Empty));
                return !_isUseCw;
            }
        );
    }

    /// <summary>
    /// プレゼントボックスの全てを受け取る (これ以上受け取れない状態になるまで突っ込む)
    /// 特定OBJの形式のみの実装(現状は何が来てもRewardに突っ込む)。
    /// なので、メッセージボックスのinfoみたいな表示はさせません。
    /// </summary>
    /// <param name="_isUseCw"></param>
    public void AcceptAllPresents(IntResponseCb successCb, bool _isUseCw = true)
    {
        const string KEY = "AcceptingAllPresents";
        if (isCheck(KEY))
        {
            return;
        }
        if (successCb == null)
        {
            successCb = RequestCbEmpty;
        }
        addCheck(Checker.Order, KEY);

        Dorbetor.Log.i(name + ": Request PresentRecv_all");

        var present_id_queue = new Queue<long>();    // リクエスト用キュー
        var present_box = Singleton<UserStatus>.GetInstance().mPresentDatas;
        int reserveCardSize = Singleton<UserStatus>.GetInstance().cardStock.Count;
        int warehouseSize = Singleton<UserStatus>.GetInstance().playerState.wareHouseSize;

        // リクエスト用キューへデータを格納する
        // OBJタイプに空きが無ければ格納しない (これ以上受け取れない状態になるまでキューイング)
        foreach (PlayerData.PresentData present in present_box)
        {
            if (present.type == (int)GameData.ITEM_TYPE.OBJ)
            {
                // An OBJ present is queued only if it still fits after everything queued before
                // it. With stock 95 of 100, a present of 3 is queued (98) and a following present
                // of 5 is skipped (103). Presents of other types are always queued.
                if (reserveCardSize + present.itemNum > warehouseSize)    // 空きがないと新規持ち込みできない
                {
                    continue;
                }
                else
                {
                    reserveCardSize += present.itemNum; // このRequest内の受け取ったことも加味する
                }
            }
            present_id_queue.Enqueue(present.pid);
        }

        // No Items.
        if (present_id_queue.Count < 1)
        {
            // With nothing to claim, the key is cleared and the callback gets 0 without contacting
            // the server.
            delCheck(KEY);
            successCb(0);
            return;
        }

        // 受け取り実行
        AcceptPresentList(
            (_size) =>
            {
                delCheck(KEY);
                successCb(_size);
            },
            present_id_queue,
            _isUseCw
        );
    }

    /// <summary>
    /// PresentList受け取り実行
    /// </summary>
    /// <param name="_cb"></param>
    /// <param name="_present_id_queue"></param>
    /// <param name="_isUseCw"></param>
    private void AcceptPresentList(IntResponseCb _cb, Queue<long> _present_id_queue, bool _isUseCw = true)
    {
        var recv_list = new List<long>();

        // リクエスト用キューからID取得(40件まで)
        int nbData = _present_id_queue.Count;
        // At most 40 ids go per request, so 95 queued ids are sent as 40, 40 and 15 in successive
        // calls.
        nbData = nbData > 40 ? 40 : nbData;
        for (int i = 0; i < nbData; ++i)
        {
            recv_list.Add(_present_id_queue.Dequeue());
        }

        ServerComm.Request<PresentRecvResponse>(
            PresentRecvRequest.Create(recv_list.ToArray()),
            (_data) =>
            {
                UserStatus user = Singleton<UserStatus>.GetInstance();

                // The count reported is the number of rewards returned, which need not equal the
                // number of ids sent.
                int nbData1 = _data.reward_list.Length;
                for (int i = 0; i < nbData1; ++i)
                {
                    user.AddReward(new GameData.Reward(_data.reward_list[i]));
                }

                //残っている場合は再帰で続きを行う
                if (_present_id_queue.Count > 0)
                {
                    //データの削除はCallBack後に削除する
                    AcceptPresentList((_size) =>
                    {
                        // Removal and the callback wait for the following batch. Batches are
                        // therefore removed from the cache innermost first, and the total reaches
                        // the caller only after the last batch, as the sum of each batch's reward
                        // count.
                        RemoveFromPresentBoxList(recv_list);  // recvしたデータを削除
                        _cb(nbData1 + _size);
                    }, _present_id_queue, _isUseCw);
                }
                else
                {
                    RemoveFromPresentBoxList(recv_list);      // recvしたデータを削除
                    _cb(nbData1);
                }
            },
            (res) =>
            {
                Dorbetor.Log.e(">>> Reques PresentRecv_all Failure = " + (res.exception != null ? res.exception.Message : string.Empty));
                return !_isUseCw;
            }
        );
    }

    /// <summary>
    /// PresentBoxの中から、指定したものを取り出す
    /// </summary>
    /// <param name="recvIds"></param>
    private void RemoveFromPresentBoxList(List<long> recvIds)
    {
        // Each id removes at most its first matching entry, and ids not in the cached list are
        // ignored. Leaving the inner loop right after RemoveAt keeps its captured bound from
        // running past the shortened list.
        List<PlayerData.PresentData> present_box = Singleton<UserStatus>.GetInstance().mPresentDatas;
        for (int i = 0, iMax = recvIds.Count; i < iMax; ++i)
        {
            for (int j = 0, jMax = present_box.Count; j < jMax; ++j)
            {
                if (present_box[j].pid == recvIds[i])
                {
                    present_box.RemoveAt(j);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// プレゼントボックスの1つを受け取る
    /// </summary>
    /// <param name="presentData"></param>
    /// <param name="_isUseCw"></param>
    public void AcceptAPresent(RequestCb successCb, PlayerData.PresentData presentData, bool _isUseCw = true)
    {
        const string KEY = "AcceptingAPresent";
        if (isCheck(KEY))
        {
            return;
        }
        if (successCb == null)
        {
            successCb = RequestCbEmpty;
        }
        addCheck(Checker.Order, KEY);

        Dorbetor.Log.i(name + ": Request PresentRecv");

        var present_id_queue = new Queue<long>();    // リクエスト用キュー
        // A single present goes through the same batch path with a queue of one, and the reward
        // count it reports is not passed to successCb.
        present_id_queue.Enqueue(presentData.pid);

        // 受け取り実行
        AcceptPresentList(
            (_size) =>
            {
                delCheck(KEY);
                successCb();
            },
            present_id_queue,
            _isUseCw
        );
    }
}
