/*
 * Reads the message list and single message bodies through connectReadOnly, using the session key
 * held in UserStatus. Each callback passes the raw error, HTTP code and reconnect values to
 * GetErrorResponce. Only when that returns false does it store the result and clear the request
 * key.
 */
using System.Collections;
using System.Collections.Generic;
using Ralnezo.CmnAccount;

/// <summary>
/// MessageDataクエスト
/// </summary>
public partial class RequestManager : MonoSingleton<RequestManager>
{
	/// <summary>
	/// メッセージ一覧リクエスト
	/// </summary>
	/// <param name="_isUseCw"></param>
	public void RequestMessageHeads(bool _isUseCw = true)
	{
		const string KEY = "ReqMessageHeads";
		if (isCheck(KEY))
		{
			return;
		}
		addCheck(Checker.Read, KEY);

		// 更新
		Singleton<UserStatus>.GetInstance().itemStock = null;

		Dorbetor.Log.i(name + ": Request MessageHeads");

		SessionKey skey = Singleton<UserStatus>.GetInstance().sKey;
		const string STR_METHOD = "message_heads";
		connectReadOnly<List<MessageData.Head>>(STR_METHOD, skey,
			(_datas, _err, _httpcode, _recon) =>
			{
				if (!GetErrorResponce(_err, _httpcode, _recon, _isUseCw, STR_METHOD, KEY))
				{
					Singleton<UserStatus>.GetInstance().messageHeads = _datas;

					delCheck(KEY);
				}
			}
		);
	}

	/// <summary>
	/// メッセージ本文リクエスト
	/// </summary>
	/// <param name="_id"></param>
	public void RequestMessageBody(string _id, bool _isUseCw = true)
	{
		const string KEY = "OrderMessageBody";
		if (isCheck(KEY))
		{
			return;
		}

		// 報酬取得するので更新必要
		addCheck(Checker.Order, KEY);

		Dorbetor.Log.i(name + ": Request MessageBody");

		// The body call sends a table holding the session key and message id, instead of the bare
		// key used for the heads list.
		var p = new Hashtable();
		SessionKey skey = Singleton<UserStatus>.GetInstance().sKey;
		p.Add("skey", skey);
		p.Add("id", _id);

		const string STR_METHOD = "message_body";
		connectReadOnly<MessageData.Body>(STR_METHOD, p,
			(_dat, _err, _httpcode, _recon) =>
			{
				if (!GetErrorResponce(_err, _httpcode, _recon, _isUseCw, STR_METHOD, KEY))
				{
					var user = Singleton<UserStatus>.GetInstance();
					// Bodies are cached by their own id in a lazily created dictionary. Fetching
					// the same message again replaces the stored body, and its reward is passed to
					// AddReward on every successful fetch.
					if (user.messageBodies == null)
					{
						user.messageBodies = new System.Collections.Generic.Dictionary<string, MessageData.Body>();
					}
					if (user.messageBodies.ContainsKey(_dat.id))
					{
						user.messageBodies[_dat.id] = _dat;
					}
					else
					{
						user.messageBodies.Add(_dat.id, _dat);
					}
					user.AddReward(_dat.reward);

					delCheck(KEY);
				}
			}
		);
	}
}
