/*
 * Runs a four-item shop panel: two level unlocks and two revive-count upgrades. Awake reads
 * per-item purchase flags from PlayerPrefs and marks items already bought or no longer needed. A
 * click on an item does nothing if the matching GlobalData threshold is already met. Otherwise it
 * stores the item in the static buyIndex, shows a pending result panel and calls the Android Java
 * payment class. PayCallBack then applies the reward through UISceneMgr, saves the flag and
 * updates the panel through the static instance.
 */
using UnityEngine;
using System.Collections;
using System;

///商店管理器
public class ShopMgr : MonoBehaviour {
	public Transform shopPanel;
	public tk2dUIItem backBtn;

	public tk2dUIItem[] shopItems;

	public tk2dSprite buyResultSprite;
	public Transform buyResultPanel;
	public tk2dUIItem buyResultConfirmBtn;

	string[] shopNames = { "解锁第二关", "解锁第三关", "10次复活", "无限复活" }; //商品名称
	/// <summary>
	/// This is the num value sent to the Java Pay call, with shopNames as its info text; index i
	/// lines up with shopItems[i].
	/// </summary>
	int[] shopNum = { 1, 2, 3, 6 };

	/// <summary>
	/// Entry i mirrors the PlayerPrefs key "hasBuy" + i; these arrays hold four items, so shopItems
	/// needs at least four entries or InitBtn throws.
	/// </summary>
	bool[] hasBuys = new bool[4];
	tk2dSprite[] unitSprites=new tk2dSprite[4];
	TextMesh[] priceTexts = new TextMesh[4];

	/// <summary>
	/// Set in Awake; the static purchase methods reach the UI through it and skip UI work while it
	/// is null.
	/// </summary>
	public static ShopMgr instance;
	public GameObject mask;

	void Awake() {
		instance = this;
		InitBtn();
	}

	/// <summary>
	/// Handlers are added here and removed in OnDisable, so toggling the object never stacks
	/// duplicate subscriptions.
	/// </summary>
	void OnEnable() {
		for (int i = 0; i < shopItems.Length; i++) {
			shopItems[i].OnClickUIItem += ShopItemsBtnClick;
		}
		backBtn.OnClick += ClosePanel;
		buyResultConfirmBtn.OnClick += CloseBuyResultPanel;
	}

	void OnDisable() {
		for (int i = 0; i < shopItems.Length; i++) {
			shopItems[i].OnClickUIItem -= ShopItemsBtnClick;
		}
		backBtn.OnClick -= ClosePanel;
		buyResultConfirmBtn.OnClick -= CloseBuyResultPanel;
	}

	///初始化按钮状态
	void InitBtn() {
		for (int i = 0; i < hasBuys.Length; i++) {
			hasBuys[i] = PlayerPrefs.GetInt("hasBuy" + i, 0) == 1;
			// Each shop item must have children named Unit and NumText, or FindChild returns null
			// and GetComponent throws.
			unitSprites[i] = shopItems[i].transform.FindChild("Unit").GetComponent<tk2dSprite>();
			priceTexts[i] = shopItems[i].transform.FindChild("NumText").GetComponent<TextMesh>();
		}

		//检查关卡解锁状态
		if (GlobalData.unLockNum >= 2) {
			CheckBuy(0);
		}
		if (GlobalData.unLockNum >= 3) {
			CheckBuy(1);
		}

		//检查复活次数
		if (GlobalData.reviveTimes >= 10) {
			CheckBuy(2);
		}
		// 999 is the count that SetReviveTimes(999) grants for item 3, so reaching it means that
		// item has nothing left to give.
		if (GlobalData.reviveTimes >= 999) {
			CheckBuy(3);
		}

	}

	///检查按钮状态
	void CheckBuy(int index) {
		// An item paid for shows HasBuy; one reached some other way shows NotNeedBuy.
		if (hasBuys[index]) {
			unitSprites[index].SetSprite("HasBuy");
		} else {
			unitSprites[index].SetSprite("NotNeedBuy");
		}
		Util.SetLocalX(unitSprites[index].transform, 0);
		priceTexts[index].text = String.Empty;
	}

	void ShopItemsBtnClick(tk2dUIItem btn) {
		// Each branch repeats the InitBtn threshold so an item that is already satisfied never
		// starts a payment.
		if (btn == shopItems[0]) {
			if (GlobalData.unLockNum >= 2) {
				Debug.Log("level 2 has unlocked!");
				return;
			}
			PayCall(0, shopNum[0], shopNames[0]);
		} else if (btn == shopItems[1]) {
			if (GlobalData.unLockNum >= 3) {
				Debug.Log("level 3 has unlocked!");
				return;
			}
			PayCall(1, shopNum[1], shopNames[1]);
		} else if (btn == shopItems[2]) {
			if (GlobalData.reviveTimes >= 10) {
				Debug.Log("reviveTimes has been reach 10!");
				return;
			}
			PayCall(2, shopNum[2], shopNames[2]);
		} else if (btn == shopItems[3]) {
			if (GlobalData.reviveTimes >= 999) {
				Debug.Log("reviveTimes has been reach 999!");
				return;
			}
			PayCall(3, shopNum[3], shopNames[3]);
		}
	}

	///点击商品
	public void PayCall(int index, int num, string info) {
		// Stored before paying so the static callback knows which item the result belongs to.
		buyIndex = index;

		BuyPay();
		new AndroidJavaObject("com.tj.sdk.TJPay").Call("Pay", num, info);
	}

	///模拟支付
	IEnumerator WaitFor() {
		// Integer Random.Range excludes its maximum, so the delay is 2 to 7 seconds and the result
		// is 0 or 1.
		yield return new WaitForSeconds(UnityEngine.Random.Range(2, 8));
		PayCallBack(UnityEngine.Random.Range(0, 2));
	}

	///支付回调
	public static void PayCallBack(int result) {
		// 0 means success and 1 means failure; any other value is ignored, leaving the panel
		// pending and buyIndex set.
		if (result == 0) {
			BuySuccess();
		} else if (result == 1) {
			BuyFail();
		}
	}

	public void ShowPanel() {
		shopPanel.gameObject.SetActive(true);
	}

	void ClosePanel() {
		shopPanel.gameObject.SetActive(false);
	}

	/// <summary>
	/// -1 means no purchase is pending.
	/// </summary>
	static int buyIndex = -1;
	///购买扣钱中
	static void BuyPay() {
		if (instance != null) {
			instance.mask.SetActive(true);
			instance.buyResultPanel.gameObject.SetActive(true);
			instance.buyResultSprite.SetSprite("BuyPay");
			// The confirm button is disabled and shown as btn3 until a result arrives, so the
			// pending panel cannot be dismissed.
			instance.buyResultConfirmBtn.enabled = false;
			instance.buyResultConfirmBtn.GetComponent<tk2dSlicedSprite>().SetSprite("btn3");
		}
	}

	///购买成功
	static void BuySuccess() {
		// For example, buyIndex 2 calls SetReviveTimes(10) and then saves hasBuy2 = 1.
		if (buyIndex == 0) {
			UISceneMgr.SetUnlock(2);
		} else if (buyIndex == 1) {
			UISceneMgr.SetUnlock(3);
		} else if (buyIndex == 2) {
			UISceneMgr.SetReviveTimes(10);
		} else if (buyIndex == 3) {
			UISceneMgr.SetReviveTimes(999);
		}
		//存档
		PlayerPrefs.SetInt("hasBuy" + buyIndex, 1);
		if (instance != null) {
			instance.mask.SetActive(false);
			instance.buyResultSprite.SetSprite("BuySuccess");
			instance.buyResultConfirmBtn.enabled = true;
			instance.buyResultConfirmBtn.GetComponent<tk2dSlicedSprite>().SetSprite("btn2");
			instance.unitSprites[buyIndex].SetSprite("HasBuy");
			Util.SetLocalX(instance.unitSprites[buyIndex].transform, 0);
			instance.priceTexts[buyIndex].text = String.Empty;
		}
		buyIndex = -1;
	}

	///购买失败
	static void BuyFail() {
		if (instance != null) {
			buyIndex = -1;
			instance.mask.SetActive(false);
			instance.buyResultSprite.SetSprite("BuyFail");
			instance.buyResultConfirmBtn.enabled = true;
			instance.buyResultConfirmBtn.GetComponent<tk2dSlicedSprite>().SetSprite("btn2");
		}
	}

	void CloseBuyResultPanel() {
		buyResultPanel.gameObject.SetActive(false);
	}

}
