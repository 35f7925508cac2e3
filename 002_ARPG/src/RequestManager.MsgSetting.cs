/*
 * Loads and edits the preset chat messages, held on UserStatus.mPresetMsgs as a 2 by 6 grid of
 * strings. The edit call writes each changed message into the existing arrays after the server
 * accepts it, so the grid must already be loaded.
 */
using System.Collections.Generic;

/// <summary>
/// 通信定型文クエスト
/// </summary>
public partial class RequestManager : MonoSingleton<RequestManager>
{
    /// <summary>
    /// 通信定型文リクエスト
    /// </summary>
    /// <param name="_isForce"></param>
    /// <param name="_isUseCw"></param>
    public void RequestMsgSetting(bool _isForce = false, bool _isUseCw = true)
    {
        const string KEY = "ReqMsgSetting";
        // && binds tighter than ||, so this returns when a cached grid exists and no refresh is
        // forced, or whenever the key is already set.
        if (!_isForce && Singleton<UserStatus>.GetInstance().mPresetMsgs != null
                    || isCheck(KEY))
        {
            return;
        }
        addCheck(Checker.Read, KEY);

        // Clearing the grid first means it reads null until a success response rebuilds it.
        Singleton<UserStatus>.GetInstance().mPresetMsgs = null;

        ServerComm.Request<PresetListResponse>(
            PresetListRequest.Create(),
            (data) =>
            {
                UserStatus user = Singleton<UserStatus>.GetInstance();

                var msgs = new string[2][] { new string[6], new string[6] };
                // Entries fill row by row and anything past 12 is dropped: entry 7 lands in
                // msgs[1][1], and a shorter list leaves the remaining slots null.
                for (int i = 0, iMax = data.datas.Length; i < iMax && i < 12; ++i)  // メッセージは最大2*6
                {
                    msgs[i / 6][i % 6] = data.datas[i];
                }
                user.mPresetMsgs = msgs;

                delCheck(KEY);
            },
            (res) =>
            {
                Dorbetor.Log.e(">>> OrderSellItem Failure = " + (res.exception != null ? res.exception.Message : string.Empty));
                delCheck(KEY);
                return !_isUseCw;
            }
        );
    }

    /// <summary>
    /// 項目(1:合図-ソロ, 2:合図-マルチ, 3:励まし, 4:お願い)
    /// 文章編集クエスト
    /// </summary>
    public void UpdateMsgSettingMsgs(List<GameData.PresetMsg> msgs, voidBoolDlg successCb, bool _isUseCw = true)
    {
        const string KEY = "UpdateMsgSettingMsgs";
        if (isCheck(KEY))
        {
            return;
        }

        // A null callback is replaced so both handlers can call successCb unconditionally.
        if (successCb == null)
        {
            successCb = RequestCbEmpty;
        }
        addCheck(Checker.Read, KEY);    // 即時リクエストなのでRead?

        // データ整形
        int[] ids = new int[msgs.Count];
        // Ids and texts are copied into parallel arrays in list order, so index n of one matches
        // index n of the other.
        string[] mesgs = new string[msgs.Count];
        int n = 0;
        foreach (GameData.PresetMsg msg in msgs)
        {
            ids[n] = msg.id;
            mesgs[n] = msg.msg;
            ++n;
        }

        ServerComm.Request<PresetEditResponse>(
            PresetEditRequest.Create(ids, mesgs),
            (data) =>
            {
                UserStatus user = Singleton<UserStatus>.GetInstance();
                string[][] presetMsgs = user.mPresetMsgs;
                {
                    for (int i = 0, iMax = msgs.Count; i < iMax; ++i)
                    {
                        int id = msgs[i].id;
                        // Each id maps to row id/6 and column id%6, so id 8 updates
                        // presetMsgs[1][2]. Ids have to stay within 0 to 11, and the grid has to
                        // have been loaded by RequestMsgSetting.
                        presetMsgs[id / 6][id % 6] = msgs[i].msg;
                    }
                }
                user.mPresetMsgs = presetMsgs;
                successCb(true);
                successCb = null;
                delCheck(KEY);
            },
            (res) =>
            {
                Dorbetor.Log.e(">>> OrderSellItem Failure = " + (res.exception != null ? res.exception.Message : string.Empty));
                successCb(false);
                successCb = null;
                delCheck(KEY);
                return !_isUseCw;
            }
        );
    }
}
