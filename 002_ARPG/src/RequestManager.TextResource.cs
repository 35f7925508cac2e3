/// <summary>
/// テキストリソース関係クエスト
/// </summary>
public partial class RequestManager : MonoSingleton<RequestManager>
{
    /// <summary>
    /// CP情報リクエスト
    /// UI反映はResponseに任せる。
    /// </summary>
    /// <param name="successCb"></param>
    /// <param name="_isUseCw"></param>
    public void RequestGetCp(RequestDlg successCb, bool _isUseCw = true)
    {
        const string KEY = "RequestGetCp";
        if (isCheck(KEY))
        {
            return;
        }
        // A null callback is swapped for RequestCbEmpty so the success handler can call it without
        // a check.
        if (successCb == null)
        {
            successCb = RequestCbEmpty;
        }
        addCheck(Checker.Read, KEY);

        Dorbetor.Log.i(name + ": Request GetCp");
        ServerComm.Request<CpInfoResponse>(
            CpInfoRequest.Create(),
            (res) =>
            {
                // The text resource Server.Purchase.CP is fetched with GetText's second argument
                // true. Its [buycp] and [getcp] placeholders are replaced with res.buy and
                // res.free before the string goes to the callback.
                successCb(Singleton<TextResourceManager>.GetInstance().GetText("Server.Purchase.CP", true)
                    .Replace("[buycp]", res.buy.ToString()).Replace("[getcp]", res.free.ToString()));
                delCheck(KEY);
            },
            null
        );
    }
}
