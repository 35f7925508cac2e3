/*
 * Builds share requests for LINE, Twitter, a Facebook feed dialog and the Android send intent from
 * one stored message plus the public link, title, app name and image fields. The web routes escape
 * these values into a query string and open it with Application.OpenURL. AndroidShare puts the
 * same values into an ACTION_SEND intent instead. Callers get the single object through the
 * instance property and must set mMesseage and the public fields first, because each send method
 * reads them at call time.
 */
using UnityEngine;
using System.Text;

namespace App
{
	/// <summary>
	/// ソーシャル連携クラス
	/// </summary>
	public class SocialSupport
	{
		#region メンバ変数
		/// <summary>
		/// FaceBookアプリID
		/// </summary>
		const string FACEBOOK_APP_ID	= "YOUR_FACEBOOK_APP_ID";
		/// <summary>
		/// FaceBook共有リンク
		/// </summary>
		const string FACEBOOK_URL		= "https://www.facebook.com/dialog/feed";
		/// <summary>
		/// 共有メッセージ
		/// </summary>
		string textMesseage;

		/// <summary>
		/// The image, title and app name fields feed only the Facebook dialog and the Android
		/// intent, while mLink is appended by every send route.
		/// </summary>
		public string mFbImgUrl;		/// FaceBook共有 Image URL
		public string mFbTitle;			/// FaceBook共有 Title
		public string mFbAppName;		/// FaceBook共有 アプリ名
		public string mLink;			/// 招待リンク
		#endregion
		
		#region 定義
		/// <summary>
		/// 外部インスタンスの取得用(インスタンスは1つ)
		/// </summary>
		private static SocialSupport mInstance = null;
		/// <summary>
		/// インスタンスの取得
		/// </summary>
		public static SocialSupport instance
		{
			get
			{
				// The object is created on first access, and later calls return that same object.
				if( mInstance == null )
					mInstance = new SocialSupport();
				
				return mInstance;
			}
		}
		/// <summary>
		/// 共有メッセージ設定
		/// </summary>
		public string mMesseage {
			// The message can only be written; until it is set, every route sends an empty
			// message.
			set	 { textMesseage = value; } 
		}
		#endregion
		
		#region 関数

		private SocialSupport()
		{
			textMesseage = string.Empty;
		}

		public void SendLineMessage()
		{
			// The message, label and link are escaped as one UTF-8 string. A literal backslash-n
			// in the text escapes to %5cn, and the Replace turns that into an encoded line break.
			string address = "http://line.me/R/msg/text/?" + WWW.EscapeURL(textMesseage + "招待リンク：" + mLink, Encoding.UTF8).Replace("%5cn","%0A");
			Application.OpenURL(address);
		}	
		
		public void SendTweetMessage()
		{
			// This is the same text as the LINE route, but the escape uses the default encoding.
			string address = "https://twitter.com/intent/tweet?text=" + WWW.EscapeURL(textMesseage + "招待リンク：" + mLink).Replace("%5cn","%0A");
			Application.OpenURL(address);
		}
		public void SendFacebookMessage()
		{
			// mLink is passed both as the shared link and as the redirect target.
			ShareToFacebook(mLink,mFbAppName,mFbTitle,textMesseage,mFbImgUrl,mLink);
		}
		//Facebook共有
		private void ShareToFacebook(string linkParameter,string nameParameter,string captionParameter,string descriptionParameter,string pictureParameter,string redirectParameter)
		{
			Application.OpenURL(FACEBOOK_URL + 
			                    "?app_id=" + FACEBOOK_APP_ID + 
			                    "&link=" + WWW.EscapeURL(linkParameter) + 
			                    "&name=" + WWW.EscapeURL(nameParameter) + 
			                    "&caption=" + WWW.EscapeURL(captionParameter) + 
			                    "&description=" + WWW.EscapeURL(descriptionParameter.Replace("\\n","<center> </center>")) + 
			                    "&picture=" + WWW.EscapeURL(pictureParameter) + 
			                    "&redirect_uri=" + WWW.EscapeURL(redirectParameter)
			                    );
		}
		public void AndroidShare() 
		{
			AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
			AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
			// Call<AndroidJavaObject> is used because the Intent setters return the Intent itself.
			intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
			intentObject.Call<AndroidJavaObject>("setType", "text/plain");
			intentObject.Call<AndroidJavaObject>("putExtra",intentClass.GetStatic<string>("EXTRA_SUBJECT"),mFbTitle);
			// The shared text is the image URL, title, message and link, each on its own line.
			intentObject.Call<AndroidJavaObject>("putExtra",intentClass.GetStatic<string>("EXTRA_TEXT"),mFbImgUrl + "\n" + mFbTitle +"\n" + textMesseage +"\n"+ mLink);
			
			AndroidJavaClass unity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject> ("currentActivity");
			
			//アプリ選択ダイアログを表示
			currentActivity.Call ("startActivity", intentObject);
		}
		#endregion
	}
}
