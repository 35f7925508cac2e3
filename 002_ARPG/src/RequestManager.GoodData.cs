/// <summary>
/// いいねクエスト
/// </summary>
public partial class RequestManager : MonoSingleton<RequestManager>
{
    /// <summary>
    /// いいね送信リクエスト
    /// </summary>
    /// <param name="user_id"></param>
    /// <param name="_isUseCw"></param>
    public void RequestGoodData(int user_id, bool _isUseCw = true)
    {
        // Sends a like for user_id under the Order checker; the key is set before sending and
        // cleared in the success handler.
        const string KEY = "ReqGoodData";

        if (isCheck(KEY))
        {
            return;
        }
        addCheck(Checker.Order, KEY);

        Dorbetor.Log.i(name + ": Request GoodData :" + user_id);
        ServerComm.Request<IineResponse>(
            IineRequest.Create(user_id),
            (data) =>
            {
                // The response becomes a reward with a fixed type and stdId, taking only the count
                // and name from the server. It is added to UserStatus with AddReward's second
                // argument false and isInPresentBox false.
                GameData.Reward reward = new GameData.Reward();
                reward.type = 1;
                reward.stdId = 10003;
                reward.num = data.num;
                reward.name = data.name;
                reward.isInPresentBox = false;
                Singleton<UserStatus>.GetInstance().AddReward(reward, false);

                delCheck(KEY);
                Dorbetor.Log.i("Received GoodData ");
            },
            (res) =>
            {
                Dorbetor.Log.e(">>> OrderSellItem Failure = " + (res.exception != null ? res.exception.Message : string.Empty));
                return !_isUseCw;
            }
        );
    }
}
