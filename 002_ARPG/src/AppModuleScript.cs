/*
 * Lazily builds child GameObjects under this singleton for in-app purchase, LINE and Galletec,
 * each given its components on first init and left alone on later calls. Purchase and LINE
 * components are added by class-name string, Galletec by generic type. The getters and
 * IsLoginSuccess read back from these children, so they return null or false until the matching
 * init method has run.
 */
using UnityEngine;

public class AppModuleScript : MonoSingleton<AppModuleScript>
{
	private GameObject mPurchase = null;
	private GameObject mLine = null;
	private GameObject mGalletec = null;

	/// <summary>
	/// Component class names passed to GetComponent and AddComponent by string; a name that
	/// resolves to no class yields no component.
	/// </summary>
	private string PurchaseClassNameControl 	= "InAppPurchaseControlSampleApp";
	private string PurchaseClassNameInitSequence= "InAppPurchaseInitSequenceSampleApp";

	private string LineClassNameManager			= "LineManagerApp";

	void Awake()
	{
	}

	public void initPurchase()
	{
		// nullだったら生成
		if( mPurchase == null ){
			
			string name = "IAPMain";
			
			// 各種コンポーネントを持つゲームオブジェクトを生成
			mPurchase = new GameObject(name);
			
			// 子にぶら下げる場合
			mPurchase.transform.parent = this.transform;
			
			// コンポーネント名を指定して取得する方法
			Component mPurchaseCom = mPurchase.GetComponent(PurchaseClassNameControl);
			
			// GameObjectから指定した型のコンポーネントを取得する方法
			if ( mPurchaseCom == null ) { 
				// A newly created GameObject holds only a Transform, so this AddComponent runs on
				// the first init.
				mPurchaseCom = mPurchase.AddComponent(PurchaseClassNameControl);
			}
			
			// コンポーネント名を指定して取得する方法
			Component initseqCom = mPurchase.GetComponent(PurchaseClassNameInitSequence);
			
			// GameObjectから指定した型のコンポーネントを取得する方法
			if ( initseqCom == null ) { 
				initseqCom = mPurchase.AddComponent(PurchaseClassNameInitSequence);
			}
		}	
	}
	
	public void initLINE()
	{
		// nullだったら生成
		if( mLine == null ){
			
			string name = "LineManager";
			
			// 各種コンポーネントを持つゲームオブジェクトを生成
			mLine = new GameObject(name);
			
			// 子にぶら下げる場合
			mLine.transform.parent = this.transform;
			
			// LINE起動コンポーネントの生成
			// コンポーネント名を指定して取得する方法
			Component lineCom = mLine.GetComponent(LineClassNameManager);
			
			// GameObjectから指定した型のコンポーネントを取得する方法
			if ( lineCom == null ) { 
				lineCom = mLine.AddComponent(LineClassNameManager);
			}
		}
	}
	
	public LineManagerApp getLineManager()
	{
		// Returns null, not an exception, when initLINE has not been called.
		if( mLine == null ) return null;
		LineManagerApp mana = mLine.GetComponent<LineManagerApp>();
		return mana;
	}

	public void initGalletec()
	{
		// nullだったら生成
		if( mGalletec == null ){
			
			string name = "GalletecManager";
			
			// 各種コンポーネントを持つゲームオブジェクトを生成
			mGalletec = new GameObject(name);
			
			// 子にぶら下げる場合
			mGalletec.transform.parent = this.transform;

			// Galletec起動コンポーネントの生成
			Component galletecCom = mGalletec.GetComponent<GalletecManager>();
			if( galletecCom == null ){
				galletecCom = mGalletec.AddComponent<GalletecManager>();
			}
		}
	}
	
	/// <summary>
	/// Returns null until initGalletec has been called.
	/// </summary>
	public GalletecManager getGalletecManager()
	{
		if( mGalletec == null ) return null;
		GalletecManager mana = mGalletec.GetComponent<GalletecManager>();
		return mana;
	}
	
	public bool IsLoginSuccess()
	{
		LineManagerApp mana = getLineManager();
		if( mana != null ){
			// The login state comes from the LINE manager; with no manager this reports false.
			return mana.IsLoginSuccess();
		}
		return false;
	}
}
