/*
 * Drives a progress gauge sprite from the count of pending server requests plus an active asset
 * bundle download, hiding it when either manager is unavailable.
 */
using UnityEngine;
using Dorbetor.Geometry;

public class IndConnect : Base {

    //　アセットバンドル・画像データレート（満たしている%）
    public UISprite	m_rateSprite;

    private readonly string REQUEST_COLOR = "[ffffff]";
    private readonly string DOWNLOAD_COLOR = "[ffff00]";
    private readonly string GAGE_CHARA = ".";

	private int m_dispRate  = 0; //表示中の%
	private readonly int MOVE_SPAN = 5; //1フレームで進むゲージの最大割合。

	//コンストラクタ
	public IndConnect(){}

	//更新
	void Update()
	{
        RequestManager reqMgr = MonoSingleton<RequestManager>.GetInstance();

        if (reqMgr == null)
        {
            SetActiveRate(false);
            return;
        }

        AssetbundleLoader2 alCore = AssetbundleLoader2.getInstance();

        if (alCore == null)
        {
            SetActiveRate(false);
            return;
        }

        // レートを求める
        int max = reqMgr.RequestMax() + (( alCore ).isDownloading()?1:0);
        // An active download counts as one extra item in both total and remainder. Example: 3
        // requests, 1 remaining, plus a download gives max 4, cnt 2, rate 50; max 0 gives 100.
        float cnt = reqMgr.RequestRemain() + ((alCore).isDownloading()?1:0);

        int rate = 100;
        if ( max > 0 )
        {
            rate = Mathf.CeilToInt( (1-(cnt/max)) * 100.0f );
        }

        //ゲージが目的地まで遅延して動くように

        //目的地が後退した場合はそのまま合わせる
        if(rate < m_dispRate) {
            m_dispRate = rate;
        }

		// 前より進んでいたら
		if (rate > m_dispRate) {
			// ゲージの更新範囲指定
			if (rate <= 100 && rate >= m_dispRate + MOVE_SPAN) {
				m_dispRate += MOVE_SPAN;
			}else {
				m_dispRate = rate;
			}
        }

        // レートの更新
        SetActiveRate(true);

        string rateText = REQUEST_COLOR;
        string rate2 = string.Empty;
        for (int i = 0 ; i < (m_dispRate /10) ; ++i)
        {
        rate2 += GAGE_CHARA;
        }

        m_rateSprite.fillAmount = m_dispRate /100.0f;
    }

    //　レート表示切替
    private void SetActiveRate( bool _act )
    {
      ((Component)m_rateSprite).gameObject.SetActive(_act);
    }
}
