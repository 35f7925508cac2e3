/// <summary>
/// EqLockクエスト
/// </summary>
public partial class RequestManager : MonoSingleton<RequestManager>
{
    /// <summary>
    /// カードロック機能
    /// </summary>
    /// <param name="successCb"></param>
    /// <param name="card"></param>
    /// <param name="_isUseCw"></param>
    public void ToggleEqLock(RequestCb successCb, CardData card, bool _isUseCw = true)
    {
        const string KEY = "ToggleEqLock";

        if (isCheck(KEY))
        {
            return;
        }
        if (successCb == null)
        {
            successCb = RequestCbEmpty;
        }
        addCheck(Checker.Read, KEY);

        ServerComm.Request<CardLockResponse>(
            CardLockRequest.Create(card.id),
            (_dat) =>
            {
                // The local card's lock flag is flipped only when is_success is 1. Any other value
                // leaves the card unchanged and skips successCb, but the key is still cleared.
                if (_dat.is_success == 1)
                {
                    card.isLock = !card.isLock;
                    successCb();
                    successCb = null;
                }
                delCheck(KEY);
            },
            (res) =>
            {
                Dorbetor.Log.e(">>> RequestOrderEquip Failure = " + (res.exception != null ? res.exception.Message : string.Empty));
                return !_isUseCw;
            }
        );
    }

    /// <summary>
    /// 装備中データ取得
    /// </summary>
    /// <param name="user_id"></param>
    /// <param name="is_npc"></param>
    /// <param name="cb"></param>
    /// <param name="is_ghost"></param>
    public void RequestGetEquipedData(int user_id, bool is_npc, RequestGetEquipedDataCallBack cb, bool is_ghost)
    {
        const string KEY = "ReqGetEquipedData";

        // This request adds its key without an isCheck guard, so overlapping calls each send a
        // request; both handlers clear the key.
        addCheck(Checker.Read, KEY);

        // The two flags are sent as 1 or 0.
        ServerComm.Request<DeckEquipedResponse>(
            DeckEquipedRequest.Create(user_id, is_npc ? 1 : 0, is_ghost ? 1 : 0),
            (_dat) =>
            {
                // The callback receives the file name CardData.FileIconS returns for
                // weapon_base_id, plus atk_speed and move_speed from the response.
                cb(CardData.FileIconS(_dat.weapon_base_id), _dat.atk_speed, _dat.move_speed);
                delCheck(KEY);
            },
            (res) =>
            {
                Dorbetor.Log.e(">>> RequestOrderEquip Failure = " + (res.exception != null ? res.exception.Message : string.Empty));
                delCheck(KEY);
                // Failure always returns false, since this method takes no _isUseCw.
                return false;
            }
        );
    }
}
