using UnityEngine;

/// <summary>
/// ADVデータ
/// </summary>
public class AdvData
{
	/// <summary>
	/// コマンド
	/// </summary>
	public enum CMD
	{
		NO,

		SHOW_LEFT = 100,                 //左に表示
		SHOW_RIGHT,                      //右に表示
		SHOW_CENTER,                     //中央に表示
		SHOW_PIC,                        //絵を表示

		SHOW_MES,                        //テキストを表示

		CHANGE_LEFT = 110,               //左を入れ替える
		CHANGE_RIGHT,                    //右を入れ替える
		CHANGE_CENTER,                   //中央を入れ替える
		CHANGE_PIC,                      //絵を入れ替える


		HIDE_LEFT=120,                   //左を隠す
		HIDE_RIGHT,                      //右を隠す
		HIDE_CENTER,                     //中央を隠す
		HIDE_PIC,                        //絵を隠す


		//振動系
		SHAKE_V_LEFT=200,                //左 振動	縦
		SHAKE_V_RIGHT,                   //右 振動	縦
		SHAKE_V_CENTER,                  //中央 振動	縦
		SHAKE_V_PIC,                     //絵 振動	縦
		SHAKE_V_BG,                      //背景 振動	縦


		SHAKE_H_LEFT=210,                //左 振動	横
		SHAKE_H_RIGHT,                   //右 振動	横
		SHAKE_H_CENTER,                  //中央 振動	横
		SHAKE_H_PIC,                     //絵 振動	横
		SHAKE_H_BG,                      //背景 振動	横

		/// <summary>
		/// These explicit values stay inside the 210 block, after SHAKE_H_BG at 214.
		/// </summary>
		SHAKE_S_LEFT=215,                //左 振動	横
		SHAKE_S_RIGHT=216,               //右 振動	横
		SHAKE_S_CENTER=217,              //中央 振動	横
		SHAKE_S_PIC=218,                 //絵 振動	横
		SHAKE_S_BG=219,                  //背景 振動	横

		WHITE_OUT = 220,                 //白フェードイン
		WHITE_IN,                        //白フェードアウト
		BLACK_OUT,                       //黒フェードイン
		BLACK_IN,                        //黒フェードアウト


		WAIT_500 = 230,                  //ウェイト500
		WAIT_1000,                       //ウェイト1000

		BLUR_V_LEFT=240,                 //左 ブラー	横
		BLUR_V_RIGHT=241,                //右 ブラー	横
		BLUR_V_CENTER=242,               //中央 ブラー	横
		BLUR_V_PIC=243,                  //絵 ブラー	横

		BG = 300,                        //変更
		BGM,                             //変更
		HIDE_MES_WINDOW,                 //テキストウィンドウを隠す
		BGM_STOP,						 //BGM停止
        FADEIN_BG,						//徐々に明転
        FADEOUT_BG,						//徐々に暗転
        BGM_CONTINUE,                   //一時停止したBGMの再開

		MAX,
	};

	/// <summary>
	/// 種類
	/// </summary>
	public enum TYPE
	{
		NO,
		BEFORE_DUNGEON,
		AFTER_DUNGEON,
		INTRO,
		INTRO2,

		MAX
	};

	//ADVデータ 1行文
	public class Data
	{
        /// <summary>
        /// 表示しているドラゴンの名前.
        /// </summary>
        public string charaName = string.Empty;
        /// <summary>
        /// 表示しているテキストのフォントのサイズ.
        /// </summary>
        public int fontSize = 35;

		public int dungeonId;	//	ダンジョンID
		public TYPE type;	//	種類
		public int step;	//	ステップ
		public CMD cmd;    //	コマンド
        public string message = string.Empty;  //	文章
		public string texture = string.Empty;  //	テクスチャ
		public string sound = string.Empty;    //	音
		/// <summary>
		/// 待ちが発生するか
		/// </summary>
		public bool isWaitTap = false;  //	チャプター終了フラグ

        /// <summary>
        /// エフェクトからのアセットバンドル.
        /// </summary>
        public string assetBundle
        {
            get
            {
                // The effect id is resolved once, when first read, and is then set to -1; if no
                // effect is found the bundle stays empty.
                if (__ef > 0)
                {
                    var ep = ARPG.Action.DataManager.get().Effect(__ef);
                    __ef = -1;
                    if (ep != null)
                    {
                        m_AssetBundle = ep.file;
                    }
                }
                return m_AssetBundle;
            }
        }

        private string m_AssetBundle = string.Empty;

		public bool isTexRev = false;

        private int __ef;


        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public Data()
        {
        }

        public Data(SSvAdvData _data)
		{
			dungeonId = _data.dungeon_id;
			type = (TYPE)_data.type;
			step = _data.step;
			cmd = (CMD)_data.command;
			isWaitTap = _data.wait_tap > 0;

            if (_data.chara_name != null)
            {
                charaName = _data.chara_name;
            }
            // Unlike the strings, the font size is always taken from the server data, so a 0 there
            // replaces the default of 35.
            fontSize = _data.font_size;

            if( _data.message != null )
			{
				message = _data.message;
			}
			if( _data.texture != null )
			{
				texture = _data.texture;
			}
			isTexRev = _data.texture_reverse > 0;

			if( _data.sound != null )
			{
				sound = _data.sound;
			}

            this.__ef = _data.effect;
		}
	}
}
