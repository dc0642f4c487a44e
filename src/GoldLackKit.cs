/// <summary>
/// Tells the player that gold is short and offers the recharge window.
/// </summary>
public static class GoldLackKit {

	/// <summary>Alert with the text of key (its arguments filled in) and a button to WindowRecharge.</summary>
	public static void noGold(string key,params object[] args) {
		Alert.show("@windowGoodsMoneyErrorTitle",Translator.trans(key,args),openRecharge,"@windowGoRecharge","@cancle");
	}

	private static void openRecharge() {
		WindowManager.openWindow("WindowRecharge");
	}
}
