/*
 * Fetches the story node tree and the home story list, caching each on UserStatus, and reports the
 * end of a home story view to the server. Both fetches treat an already cached list as success and
 * call successCb at once, before the request key is checked. Each success path calls its callback
 * once and then drops the reference.
 */
using System.Collections.Generic;

/// <summary>
/// ストーリー閲覧クエスト
/// </summary>
public partial class RequestManager : MonoSingleton<RequestManager>
{
    /// <summary>
    /// ストーリー閲覧リクエスト
    /// </summary>
    /// <param name="_isUseCw"></param>
    public void RequestStoryView(RequestCb successCb, bool _isUseCw = true)
    {
        const string KEY = "RequestStoryView";

        // すでに取得済みなら成功とする
        if (Singleton<UserStatus>.GetInstance().playerStoryViews != null)
        {
            // The callback runs synchronously here, so callers see it before this method returns.
            successCb();
            successCb = null;
            return;
        }

        if (isCheck(KEY))
        {
            return;
        }
        addCheck(Checker.Read, KEY);

        ServerComm.Request<AdvViewResponse>(
            AdvViewRequest.Create(),
            (data) =>
            {
                List<PlayerData.StoryView> list = new List<PlayerData.StoryView>();
                for (int i = 0; i < data.node_list.Length; i++)
                {
                    list.Add(new PlayerData.StoryView(data.node_list[i]));
                }
                // The tree is written to the Unity log before it is cached.
                PrintStory(list);
                Singleton<UserStatus>.GetInstance().playerStoryViews = list;
                if (successCb != null)
                {
                    successCb();
                    successCb = null;
                }
                delCheck(KEY);
            },
            (res) =>
            {
                Dorbetor.Log.e(">>> RequestStoryView Failure = " + (res.exception != null ? res.exception.Message : string.Empty));
                return !_isUseCw;
            }
        );
    }

    /// <summary>
    /// ホームストーリーリクエスト
    /// </summary>
    /// <param name="_isUseCw"></param>
    public void RequestHomeStory(RequestCb successCb, bool _isUseCw = true)
    {
        const string KEY = "RequestHomeStory";

        // すでに取得済みなら成功とする
        if (Singleton<UserStatus>.GetInstance().playerHomeStoryViews != null)
        {
            successCb();
            successCb = null;
            return;
        }
        if (isCheck(KEY))
        {
            return;
        }
        addCheck(Checker.Read, KEY);

        // Home stories are cached separately in playerHomeStoryViews and are not printed.
        ServerComm.Request<HomeStoryResponse>(
            HomeStoryRequest.Create(),
            (data) =>
            {
                List<PlayerData.StoryView> list = new List<PlayerData.StoryView>();
                for (int i = 0; i < data.node_list.Length; i++)
                {
                    list.Add(new PlayerData.StoryView(data.node_list[i]));
                }
                Singleton<UserStatus>.GetInstance().playerHomeStoryViews = list;
                if (successCb != null)
                {
                    successCb();
                    successCb = null;
                }
                delCheck(KEY);
            },
            (res) =>
            {
                Dorbetor.Log.e(">>> RequestStoryView Failure = " + (res.exception != null ? res.exception.Message : string.Empty));
                return !_isUseCw;
            }
        );
    }



    /// <summary>
    /// ホームストーリーリクエスト終了
    /// </summary>
    /// <param name="_isUseCw"></param>
    public void RequestHomeStoryEnd(int id,RequestCb successCb, bool _isUseCw = true)
    {
        // Ending a view sends only the id; no cached story list is changed, so
        // playerHomeStoryViews stays as loaded.
        const string KEY = "RequestHomeStoryEnd";

        if (isCheck(KEY))
        {
            return;
        }
        addCheck(Checker.Read, KEY);

        ServerComm.Request<AdvViewEndResponse>(
            AdvViewEndRequest.Create(id),
            (data) =>
            {
                // successCb is optional here; a null callback just skips to clearing the key.
                if (successCb != null)
                {
                    successCb();
                    successCb = null;
                }
                delCheck(KEY);
            },
            (res) =>
            {
                Dorbetor.Log.e(">>> RequestStoryView Failure = " + (res.exception != null ? res.exception.Message : string.Empty));
                return !_isUseCw;
            }
        );
    }

    /// <summary>
    /// Writes one log line per node, indented by one tab per level and labelled level-index; the
    /// first child of a top-level node prints as story[1-0] after one tab. It recurses only into
    /// nodes whose views list is non-null and non-empty, so the log depth follows the tree.
    /// </summary>
    private void PrintStory(List<PlayerData.StoryView> stories, int lv = 0)
    {
        for (int i = 0, max = stories.Count; i < max; i++)
        {
            PlayerData.StoryView d = stories[i];
            UnityEngine.Debug.Log(string.Empty.PadLeft(lv, '\t') + "story[" + lv + "-" + i + "] " + d.name + "; stdId(" + d.stdId + "), views(" + ((d.views == null)? "null": d.views.Count.ToString()) + ")");
            if (d.views != null && 0 < d.views.Count)
            {
                PrintStory(d.views, lv + 1);
            }
        }
    }
}
