/*
 * Downloads the gacha banner list and stores it on UserStatus.gachaBanner as GachaData.Banner
 * objects. A request key is set before sending and cleared in the success handler.
 */
using System.Collections.Generic;

/// <summary>
/// ガチャバナークエスト
/// </summary>
public partial class RequestManager : MonoSingleton<RequestManager>
{
    /// <summary>
    /// ガチャバナー一覧リクエスト
    /// </summary>
    /// <param name="_isUseCw"></param>
    public void RequestGachaBanner(bool _isUseCw = true)
    {
        const string KEY = "ReqGachaBanner";

        if (isCheck(KEY))
        {
            return;
        }
        addCheck(Checker.Read, KEY);

        // The old list is dropped before sending, so gachaBanner stays null until a success
        // response replaces it, and readers must treat null as not loaded.
        Singleton<UserStatus>.GetInstance().gachaBanner = null;

        Dorbetor.Log.i(name + ": Request GachaBanner");
        ServerComm.Request<GachaBannerResponse>(
            GachaBannerRequest.Create(),
            (_data) =>
            {
                var list = new List<GachaData.Banner>();

                for (int i = 0, iMax = _data.gacha_list.Length; i < iMax; ++i)
                {
                    list.Add(new GachaData.Banner(_data.gacha_list[i]));
                }

                Singleton<UserStatus>.GetInstance().gachaBanner = list;

                delCheck(KEY);
                Dorbetor.Log.i("Received GachaBanner :");
            },
            (res) =>
            {
                Dorbetor.Log.e(">>> Reques GachaBanner Failure = " + (res.exception != null ? res.exception.Message : string.Empty));
                return !_isUseCw;
            }
        );
    }
}
