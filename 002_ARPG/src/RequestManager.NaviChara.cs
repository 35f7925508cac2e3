/*
 * Fetches the navi chara master through a base-data request and merges it into a per-type
 * dictionary on UserStatus. A type already cached is skipped unless forced. A string key, set
 * before sending and cleared in both callbacks, stops overlapping calls from sending twice.
 */
using System.Collections.Generic;

/// <summary>
/// ナビキャラクエスト
/// </summary>
public partial class RequestManager : MonoSingleton<RequestManager>
{
    /// <summary>
    /// ナビキャラ取得: the navi master (GetBaseData 15) holds every type, so one reply fills them all.
    /// </summary>
    public void RequestGameNaviCharas(GameData.NAVI_CHARA_TYPE _type, bool _isForce = false, bool _isUseCw = true)
    {
        const string KEY = "ReqGameNaviCharas";
        UserStatus user = Singleton<UserStatus>.GetInstance();
        if (!_isForce && user.gameNaviCharas != null && user.gameNaviCharas.ContainsKey(_type))
        {
            return;
        }
        // _isForce bypasses only the cache test above, not this one, so a forced call made while a
        // request is pending still returns.
        if (isCheck(KEY))
        {
            return;
        }
        addCheck(Checker.Read, KEY);

        Dorbetor.Log.i(name + ": Request GameNaviCharas::" + _type);
        ServerComm.Request<GetBaseDataResponse>(
            GetBaseDataRequest.Create((int)Resource.ResourceKeys.DATA_BASE_ID_NAVI_CHARA, Boot.GetLanguage(), Boot.GetPlatformID()),
            (data) =>
            {
                if (user.gameNaviCharas == null)
                {
                    user.gameNaviCharas = new Dictionary<GameData.NAVI_CHARA_TYPE, GameData.NaviChara>();
                }
                foreach (SSvNaviChara navi in data.navi_chara_list)
                {
                    // Entries are overwritten by type, so a repeated type keeps the last row, and
                    // types absent from the reply keep their old value. If _type itself is absent,
                    // the next unforced call sends again.
                    user.gameNaviCharas[(GameData.NAVI_CHARA_TYPE)navi.type] = new GameData.NaviChara(navi);
                }
                delCheck(KEY);
            },
            (res) =>
            {
                Dorbetor.Log.e(">>> Request GameNaviCharas Failure = " + (res.exception != null ? res.exception.Message : string.Empty));
                delCheck(KEY);
                // This returns false by default, and true when the caller passes _isUseCw as
                // false.
                return !_isUseCw;
            }
        );
    }
}
