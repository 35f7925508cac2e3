/*
 * Drives a loading bar and a completed/total label from the RequestManager singleton. Each frame
 * Update reads the completion rate and remaining request count, moves the bar's x scale toward
 * that rate, and refreshes the label. Once the manager reports full completion, SetActiveRate
 * starts an end timer, and about one second later EndFlag turns true for callers polling it. init
 * runs from Awake and reads the request total from the manager before the first Update.
 */
using UnityEngine;
using Ralnezo;

// BootProgress
public class BootProgress : Base
{
	//バー.
	public Transform m_ProgressBer;
	//DL件数表示.
	public UILabel m_DownloadNum;	
	//DL率.
	private float m_DlRate;
	//終了フラグ.
	private bool m_EndFlag;
	//終了までの待ち時間.
	private float m_EndTimer;
	//DL最大数.
	private int m_MaxDlNum;
	//リクエスト残り.
	private int m_RemainNum;

	// ==============================================
	/// <summary>
	/// Awake.
	/// </summary>
	private void Awake()
	{
		//初期化.
		init();
	}

	// ==============================================
	/// <summary>
	/// 終了フラグ.
	/// </summary>
	public bool EndFlag
	{
		// Stays false until the end timer reaches one second after completion, or until a frame
		// finds no RequestManager instance.
		get{ return m_EndFlag; }
	}
	
	// ==============================================
	/// <summary>
	/// m_initialize.
	/// </summary>
	public void init()
	{
		// Resetting these lets init restart the end sequence; an m_EndTimer of exactly 0 tells
		// SetActiveRate that timing has not started.
		m_EndFlag = false;
		m_EndTimer = 0.0f;
		//DLレート.
		m_DlRate = 0.0f;
		//リクエスト残り数を取得.
		RequestManager tm = MonoSingleton<RequestManager>.GetInstance();
		//最大数.
		m_MaxDlNum = tm.RequestMax();
		// Every request counts as remaining until the first Update reads the real remainder, so
		// the label starts as "max/max".
		m_RemainNum = m_MaxDlNum;
		m_DownloadNum.text = m_MaxDlNum.ToString() + "/" + m_MaxDlNum.ToString();
	}

	// ==============================================
	/// <summary>
	/// Start.
	/// </summary>
	private void Start()
	{

	}

	// ==============================================
	/// <summary>
	/// Update.
	/// </summary>
	private void Update()
	{
		//リクエスト残り数を取得.
		RequestManager tm = MonoSingleton<RequestManager>.GetInstance();
		//NULLは続行.
		if( tm == null)
		{
			// With no manager there is nothing to wait for, so the screen ends at once.
			SetActiveRate(false);
			m_EndFlag = true;
			return;
		}
		//DL完了率.
		float Rate = tm.CompleteRate();
		//リクエスト残り数を取得.
		m_RemainNum = tm.RequestRemain();
		
		//リクエスト毎の進捗で補完する.
		if( Rate == 0.0f){
			//まだ0.
			m_DlRate = 0.0f;
		}else if( Rate > m_DlRate){
			//取得バーを超えていたら上書き.
			m_DlRate = Rate;
		}else{
			//60fpsで再生、一つDLに付き、2秒かかる計算.
			float dl_rate = (float)( m_MaxDlNum - m_RemainNum + 1) / (float)m_MaxDlNum / 100f;
			// Between real rate jumps the bar creeps up by 0.01 per frame while it is below the
			// per-request estimate, then gets clamped at 1.
			if( dl_rate > m_DlRate )
				m_DlRate += 0.01f;
			//100%を超えていたら丸める.
			if (m_DlRate > 1.0f)
				m_DlRate = 1.0f;
		}

		//レートが100%になって1秒経っていたら終了.
		if( m_EndTimer >= 1.0f)
			m_EndFlag = true;

		float lRateVal = tm.CompleteRate ();
		// At full completion each frame advances the end timer through SetActiveRate instead of
		// changing the bar's active state.
		if (tm.CompleteRate () >= 1.0f) {
			SetActiveRate (false);
		} else {
			SetActiveRate (true);
		}
		// Only x is scaled, so a rate of 0.5 draws the bar at half width from its pivot.
		Vector3 lScale = new Vector3 (m_DlRate, 1.0f, 1.0f);
		
		//ロード中バー表示設定.
		m_ProgressBer.localScale = lScale;

		//ダウンロード件数表示.
		m_DownloadNum.text = ( m_MaxDlNum - m_RemainNum).ToString() + "/" + m_MaxDlNum.ToString();
	}

	// ==============================================
	/// <summary>
	/// ロード中画面表示設定.
	/// </summary>
	/// <param name="_act">If set to <c>true</c> act.</param>
	private void SetActiveRate(bool _act)
	{
		//非アクティブ（ロード完了）.
		if( _act == false)
		{
			//すでに終了フラグがtrueならもうカウンタ・表示ともに操作しない。
			if(m_EndFlag == false)
			{
				//ロードが完了したらEndTimerを進める.
				//0.0はまだ一回も動いていないので初期値を代入.
				if(m_EndTimer == 0.0f)
					m_EndTimer = 0.001f;
				//計測開始後ならタイマー加算.
				else
					m_EndTimer += Time.deltaTime;
			}

		}
		else
		{
			// Only the true case reaches this branch, so this reactivates the bar.
			m_ProgressBer.gameObject.SetActive(_act);
		}
	}

}
