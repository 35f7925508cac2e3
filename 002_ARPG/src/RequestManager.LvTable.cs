/*
 * Loads the level table once through a base-data request and keeps it sorted by level. A string
 * key guards against overlapping requests and is cleared on both success and failure, so a later
 * call can retry.
 */
using System.Collections.Generic;

/// <summary>
/// レベルテーブルクエスト
/// </summary>
public partial class RequestManager : MonoSingleton<RequestManager>
{
    /// <summary>
    /// レベルテーブル取得 (player rank rows, GetBaseData 18) into UserStatus.mLvStatus; the result screen
    /// passes its gauge sizes before/after (1-100), which only go to the log.
    /// </summary>
    public void RequestGetLvTable(int _before, int _after, bool _isUseCw = true)
    {
        const string KEY = "ReqGetLvTable";
        // Either a cached table or a key still marked by an earlier call makes this method return
        // without sending.
        if (Singleton<UserStatus>.GetInstance().mLvStatus != null || isCheck(KEY))
        {
            return;
        }
        addCheck(Checker.Read, KEY);

        Dorbetor.Log.i(name + ": Request GetLvTable " + _before + "->" + _after);
        ServerComm.Request<GetBaseDataResponse>(
            GetBaseDataRequest.Create((int)Resource.ResourceKeys.DATA_BASE_ID_GAME_RANK, Boot.GetLanguage(), Boot.GetPlatformID()),
            (data) =>
            {
                List<PlayerData.LvStatus> list = new List<PlayerData.LvStatus>();
                foreach (SSvPlayerRank rank in data.player_rank_list)
                {
                    list.Add(new PlayerData.LvStatus(rank));
                }
                // Rows arriving as levels 3, 1, 2 end as 1, 2, 3. List.Sort is unstable, so rows
                // with equal levels keep no fixed order.
                list.Sort((a, b) => a.lv.CompareTo(b.lv));
                Singleton<UserStatus>.GetInstance().mLvStatus = list;
                delCheck(KEY);
            },
            (res) =>
            {
                Dorbetor.Log.e(">>> Request GetLvTable Failure = " + (res.exception != null ? res.exception.Message : string.Empty));
                delCheck(KEY);
                // With the default _isUseCw of true this returns false, and passing false makes it
                // return true.
                return !_isUseCw;
            }
        );
    }
}
