/*
 * Handles three login bonus calls: viewing the current bonus, claiming the daily bonus and
 * fetching special bonuses, each storing its result on UserStatus. The two claim methods first
 * gate on Utility.GetIsNextHour against a stored date, stamping that date with playerBasic.now()
 * before anything else. They skip the server when a result is already held. In every handler an
 * empty item list is stored as null rather than as an empty object, so null means no bonus to
 * show.
 */
using System.Collections.Generic;

/// <summary>
/// ログインボーナスクエスト
/// </summary>
public partial class RequestManager : MonoSingleton<RequestManager>
{
    /// <summary>
    /// ログインボーナス一覧リクエスト
    /// </summary>
    /// <param name="_isUseCw"></param>
    public void RequestLoginBonusView(bool _isUseCw = true)
    {
        const string KEY = "ReqLoginBonusView";
        if (isCheck(KEY))
        {
            return;
        }
        addCheck(Checker.Read, KEY);

        Dorbetor.Log.i(name + ": Request LoginBonusView");
        ServerComm.Request<LoginBonusViewResponse>(
            LoginBonusViewRequest.Create(),
            (_data) =>
            {
                // A null response or null login_bonus_data leaves playerLoginBonus as it was; only
                // a present payload overwrites it.
                if (_data != null && _data.login_bonus_data != null)
                {
                    SSvLoginBonus dat = _data.login_bonus_data;
                    if (dat.item_list == null || dat.item_list.Length == 0)
                    {
                        //ログインボーナス対象データが無いのは仕様です。
                        Singleton<UserStatus>.GetInstance().playerLoginBonus = null;
                    }
                    else
                    {
                        Singleton<UserStatus>.GetInstance().playerLoginBonus = new PlayerData.LoginBonus(dat);
                    }
                }
                delCheck(KEY);
                Dorbetor.Log.i("Received LoginBonusView :");
            },
            (res) =>
            {
                Dorbetor.Log.e(">>> Reques LoginBonus Failure = " + (res.exception != null ? res.exception.Message : string.Empty));
                return !_isUseCw;
            }
        );
    }

    /// <summary>
    /// ログインボーナス受領リクエスト
    /// </summary>
    /// <param name="_isUseCw"></param>
    public void RequestLoginBonus(bool _isUseCw = true)
    {
		// When the gate passes, the date is stamped at once, before the key and cache checks, so a
		// call that then returns early has still moved loginBonusDate forward. When the gate
		// fails, the stored bonus is cleared.
		bool isValid = Utility.GetIsNextHour(Singleton<UserStatus>.GetInstance().loginBonusDate);
		if (isValid)
		{
			Singleton<UserStatus>.GetInstance().loginBonusDate = Singleton<UserStatus>.GetInstance().playerBasic.now();
		}
		else
		{
			Singleton<UserStatus>.GetInstance().playerLoginBonus = null;
			return;
		}
        const string KEY = "ReqLoginBonus";
        if (isCheck(KEY))
        {
            return;
        }
        // A bonus already stored, for example by RequestLoginBonusView, makes this a no-op, so the
        // claim is sent only while playerLoginBonus is null.
        if (Singleton<UserStatus>.GetInstance().playerLoginBonus != null)
        {
            return; //すでに処理済みなので何もしない
        }
        addCheck(Checker.Order, KEY);

        Dorbetor.Log.i(name + ": Request LoginBonus");
        ServerComm.Request<LoginBonusResponse>(
            LoginBonusRequest.Create(),
            (_data) =>
            {
                SSvLoginBonus dat = _data.login_bonus_data;
                // A zero reward_stdid or reward_num, or an empty item list, counts as no bonus: a
                // response with reward_num 0 stores null even if items are listed.
                if (dat.reward_stdid == 0 || dat.reward_num == 0 || dat.item_list == null || dat.item_list.Length == 0)
                {
                    //ログインボーナス対象データが無いのは仕様です。
                    Singleton<UserStatus>.GetInstance().playerLoginBonus = null;
                }
                else
                {
                    Singleton<UserStatus>.GetInstance().playerLoginBonus = new PlayerData.LoginBonus(dat);
                }
                
                delCheck(KEY);
                Dorbetor.Log.i("Received LoginBonus :");
            },
            (res) =>
            {
                Dorbetor.Log.e(">>> Reques LoginBonus Failure = " + (res.exception != null ? res.exception.Message : string.Empty));
                return !_isUseCw;
            }
        );
    }

    /// <summary>
    /// ログインボーナススペシャル一覧リクエスト
    /// </summary>
    /// <param name="_isUseCw"></param>
    public void RequestLoginBonusSp(bool _isUseCw = true)
    {
		// Uses the same gate as RequestLoginBonus but with its own loginBonusSpDate, so the two
		// bonuses are timed independently.
		bool isValid = Utility.GetIsNextHour(Singleton<UserStatus>.GetInstance().loginBonusSpDate);
		if (isValid)
		{
			Singleton<UserStatus>.GetInstance().loginBonusSpDate = Singleton<UserStatus>.GetInstance().playerBasic.now();
		}
		else
		{
			Singleton<UserStatus>.GetInstance().playerLoginBonusSps = null;
			return;
		}

        const string KEY = "ReqLoginBonusSp";

        if (isCheck(KEY))
        {
            return;
        }
        if (Singleton<UserStatus>.GetInstance().playerLoginBonusSps != null)
        {
            return;
        }
        addCheck(Checker.Order, KEY);

        Dorbetor.Log.i(name + ": Request LoginBonusSP");
        ServerComm.Request<LoginBonusSPResponse>(
            LoginBonusSPRequest.Create(),
            (_data) =>
            {
                UserStatus user = Singleton<UserStatus>.GetInstance();
                int nbLoginBonusSps = _data.login_bonus_sp_list.Length;
                // An empty login_bonus_sp_list stores null, not an empty list, so the cache check
                // above lets the next call that passes the gate ask again.
                if (0 < nbLoginBonusSps)
                {
                    user.playerLoginBonusSps = new List<PlayerData.LoginBonusSp>();
                    for (int i = 0; i < nbLoginBonusSps; i++)
                    {
                        var loginBonusSp = new PlayerData.LoginBonusSp(_data.login_bonus_sp_list[i]);
                        user.playerLoginBonusSps.Add(loginBonusSp);
                    }
                }
                else
                {
                    user.playerLoginBonusSps = null;
                }
                delCheck(KEY);
                Dorbetor.Log.i("Received LoginBonusSP :");
            },
            (res) =>
            {
                Dorbetor.Log.e(">>> Reques LoginBonusSP Failure = " + (res.exception != null ? res.exception.Message : string.Empty));
                return !_isUseCw;
            }
        );
    }
}
