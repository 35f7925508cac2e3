/*
 * Loads the craftable item list for one factory type and caches it per type in
 * UserStatus.gameFactoryItems, unless that type is already cached and no refresh is forced. The
 * success handler converts, sorts and stores the list, and both handlers clear the request key.
 */
using System.Collections.Generic;

/// <summary>
/// GameFactoryクエスト
/// </summary>
public partial class RequestManager : MonoSingleton<RequestManager>
{
    /// <summary>
    /// 注文商品リクエスト取得系
    /// </summary>
    /// <param name="_isForce"></param>
    /// <param name="_type"></param>
    /// <param name="_isUseCw"></param>
    public void RequestGameFactoryItems(int _type, bool _isForce = false, bool _isUseCw = true)
    {
        const string KEY = "ReqGameFactoryItems";

        // Without _isForce, an existing entry for _type ends the call, so each type is fetched
        // once until a forced refresh.
        if (!_isForce && Singleton<UserStatus>.GetInstance().gameFactoryItems != null
            && Singleton<UserStatus>.GetInstance().gameFactoryItems.ContainsKey(_type)
        )
        {
            return;
        }
        if (isCheck(KEY))
        {
            return;
        }
        addCheck(Checker.Read, KEY);

        Dorbetor.Log.i(name + ": Request GameFactoryItems::" + _type);
        ServerComm.Request<CraftItemListResponse>(
            CraftItemListRequest.Create(_type),
            (data) =>
            {
                UserStatus user = Singleton<UserStatus>.GetInstance();
                List<GameData.FactoryItem> list = new List<GameData.FactoryItem>();

                foreach (SSvGameDataFactoryItem dat in data.itemdat)
                {
                    list.Add(new GameData.FactoryItem(dat));
                }
                // The dictionary is created on the first response, so it is null until some type
                // has loaded.
                if (user.gameFactoryItems == null)
                {
                    user.gameFactoryItems = new Dictionary<int, List<GameData.FactoryItem>>();
                }
                // Sorting by sortAvailable descending, then sortPriority ascending, puts available
                // items first before the list replaces any earlier one for this type.
                CollectionSort<GameData.FactoryItem>.Sort(list, "sortAvailable DESC, sortPriority");
                user.gameFactoryItems[_type] = list;
                Dorbetor.Log.i(name + ": Received GameFactoryItems");
                delCheck(KEY);
            },
            (res) =>
            {
                Dorbetor.Log.e(">>> OrderFactoryCancel Failure = " + (res.exception != null ? res.exception.Message : string.Empty));
                delCheck(KEY);
                return !_isUseCw;
            }
        );
    }
}
