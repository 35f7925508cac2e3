// Stand-in for DEVPurchaseInterface (native in-app purchase / age-verification plug-in, origin unknown): the callbacks the plug-in makes.
public interface DEVPurchaseInterface
{
	void OnFindAgeLimitRequest(Purchase.AGE_LIMIT_REQUEST status, int year, int month, int neterr_code);
	void OnUpdateAgeLimitRequest(Purchase.AGE_LIMIT_UPDATE status, int neterr_code);
	void OnCouldBuyPaymentFailed(Purchase.COULD_BUY_PAYMENT_FAILED status, int neterr_code);
	void OnGetSCTL(Purchase.SCTL_REQUEST status, string url, int neterr_code);
}
