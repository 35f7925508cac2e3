/*
 * Fetches adventure data for one dungeon and stores it as UserStatus.advData. It skips the call
 * when the cached list already belongs to that dungeon or the request key is already registered.
 */
using System.Collections.Generic;

/// <summary>
/// AdvDataクエスト
/// </summary>
public partial class RequestManager : MonoSingleton<RequestManager>
{
    public void RequestAdvData(int _dungeonId, AdvData.TYPE _type, bool _isUseCw = true)
    {
        const string KEY = "ReqAdvData";

        // The cache holds one dungeon at a time and is recognised only by its first entry. With
        // advData for dungeon 5 loaded, a call for 5 returns here, while a call for 7 goes on and
        // replaces the whole list.
        if (Singleton<UserStatus>.GetInstance().advData != null &&
            Singleton<UserStatus>.GetInstance().advData.Count > 0 &&
            Singleton<UserStatus>.GetInstance().advData[0].dungeonId == _dungeonId)
        {
            return;
        }

        if (isCheck(KEY))
        {
            return;
        }
        addCheck(Checker.Read, KEY);

        Dorbetor.Log.i(name + ": Request AdvData :" + _dungeonId);
        ServerComm.Request<AdvDataResponse>(
            AdvDataRequest.Create(_dungeonId, (int)_type),
            (data) =>
            {
                var list = new List<AdvData.Data>();

                for (int i = 0; i < data.adv_data_list.Length; i++)
                {
                    list.Add(new AdvData.Data(data.adv_data_list[i]));
                }

                Singleton<UserStatus>.GetInstance().advData = list;

                delCheck(KEY);
                Dorbetor.Log.i("Received AdvData :" + _dungeonId);
            },
            (res) =>
            {
                Dorbetor.Log.e(">>> Reques AdvDatat Failure = " + (res.exception != null ? res.exception.Message : string.Empty));
                return !_isUseCw;
            }
        );
    }
}
