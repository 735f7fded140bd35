/*
 * Runs the character and in-app purchase shop screen. Static tables indexed by character number
 * hold names, skills and coin prices, and a display order maps scroll positions to those numbers.
 * Start reorders the scroll content's children into that order, places the buy-button text,
 * applies the no-ads state, scales the panel for wide screens and fills in store prices. Scrolling
 * calls ScrollRectChangeToIndex, which sets currentIndex and the buy button; BuyButtonTapped then
 * selects the character, buys it with coins or starts a store purchase. All store purchases and
 * restores share one loading-window field and one result handler, and isRestoring decides whether
 * alerts appear.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using Lean;

public class CShopPage : MonoBehaviour {

	public Button confirmBuyButton;
	public Text buyButtonText;
	public Image buyButtonIconImage;

	public Button goLeft;
	public Button goRight;

	public ScrollRect scrollRect;

	public Transform noadsTransform;
	public Transform restoreTransform;
	public Transform noadsDoneTransform;

	/// <summary>
	/// Shows the current character's name, followed by its skill description when it has one.
	/// </summary>
	public Text name;

	public Transform mainPanel;
	public Transform coinImagePrefab;

	public Text coins1000Text;
	public Text coins5000Text;
	public Text coins2500Text;
	public Text noadsText;

	/// <summary>
	/// Spawned at a fixed position as the purchase effect and destroyed when the matching confirm
	/// window closes.
	/// </summary>
	public Transform buyCoinEffectPrefab;

	public List<Sprite> charSprites = new List<Sprite>();

	/// <summary>
	/// Indexed by character number, like charNames_cn, skillTypes and charCoins. The English names
	/// here are also the store product ids for characters sold for cash, and the purchase handler
	/// maps a product id back to its index by scanning this array.
	/// </summary>
	[System.NonSerialized]
	public static string[] charNames = {"Cube", "Soap", "Choco", "Captain", 
		"Job",
		"Bibi", "Meow", "Stone", "Leaf", "Alien",
		"Blueman", "Matin", "Spider", "Jack", "Syako", "Caty", 
        "Angle", "Chook", "Beer", "Panda", "Pea", "Cubebird",
    };
	/// <summary>
	/// Chinese names in the same order as charNames, used when the current language is "Chinese".
	/// </summary>
	[System.NonSerialized]
	public static string[] charNames_cn = {"方块先生", "肥皂哥", "朱古力","船长", 
		"Job", "碧碧猪","独眼猫", "石头","绿叶侠", "外星人",
		"蓝蓝","Matin","知猪君","Jack", "斯亚库", "猫",
		"角角兽", "翘课鸡", "熊先生", "熊猫潘达", "小豌豆", "方块鸟"
    };

    /// <summary>
    /// The skill for each character number, read here and by CSpecialSkills.getCurrentSkillType for
    /// the selected character.
    /// </summary>
    [System.NonSerialized]
	public static CSpecialSkills.SkillType[] skillTypes = 
	{
		CSpecialSkills.SkillType.NONE,
		CSpecialSkills.SkillType.ANTI_FORK,
		CSpecialSkills.SkillType.MORE_BLACKHOLES,
		CSpecialSkills.SkillType.COINSX5_IN_BLACKHOLE,
		CSpecialSkills.SkillType.RANDOM_ANTI,
		CSpecialSkills.SkillType.EASIER,
		CSpecialSkills.SkillType.ROPE_HIGHER,
		CSpecialSkills.SkillType.ANTI_FORK,
		CSpecialSkills.SkillType.HELMET_START,
		CSpecialSkills.SkillType.ANTI_BOOMS,
		CSpecialSkills.SkillType.FREE_RELIFE_ONCE,
		CSpecialSkills.SkillType.SLOW_WATER,
		CSpecialSkills.SkillType.TRIPLE_COINS,
		CSpecialSkills.SkillType.HARDER_LEVEL_AT_START,
		CSpecialSkills.SkillType.MORE_HELMET,
		CSpecialSkills.SkillType.DOUBLE_COINS,
		CSpecialSkills.SkillType.GET_JETPACK_WITH_HELMET,
		CSpecialSkills.SkillType.CHEAPER_RELIFE,
		CSpecialSkills.SkillType.MORE_ROCKETS,
		CSpecialSkills.SkillType.HEAD_START,
		CSpecialSkills.SkillType.ANTI_VENOM,
		CSpecialSkills.SkillType.SLOW_WATER_FLOOD_IN_BLACKHOLE,
	};

	/// <summary>
	/// A value of zero or more is the coin price; a negative value means the character is bought as
	/// a store product whose id is its charNames entry.
	/// </summary>
	[System.NonSerialized]
	public static int[] charCoins = {0 , 300, 100, 100, 200, //Cube, Soap, Choco, Captain, Job,
		200, 300, 300, 600, -1, //Bibi, Meow, Stone, Leaf, Alien,
		-1, 1000, -1, 1300, 1500, 1500, //Blueman, Matin, Spider, Jack, Syako, Caty,
		1500, -1, -1, 1000, 1300, 600 //Angle, Chook, Beer, Panda, Pea, Cubebird
	};

	/// <summary>
	/// Maps a position in the scroll list to a character number. Start replaces this list with
	/// CCube.showingSequence before reordering the children, so the values written here apply only
	/// until then.
	/// </summary>
	[NonSerialized]
	public static List<int> showingSequence = new List<int>()
	{
		0, 2, 1, 3, 
		4, 
		5, 
		6, 
		7, 
		8, 
        21,
        19,
        11,
        
		20, 
		13, 
		14, 
		15, 
		16, 
		12, 
		9, 
		10, 
		17, 
		18, 
		
	};

	/// <summary>
	/// Loading window from the latest purchase or restore; whichever result handler runs first
	/// dismisses it and clears the field, so the other handler skips it.
	/// </summary>
	private Transform loading;
	/// <summary>
	/// True between RestoreButtonTapped and OnRestoreComplete; while it is set, purchase results
	/// update data without any confirm or failure window.
	/// </summary>
	private bool isRestoring = false;
	private bool restoreHasShowAlert = false;

	/// <summary>
	/// Character number, not scroll position, of the character currently shown.
	/// </summary>
	private int currentIndex = 0;


	/// <summary>
	/// Scroll content children in their scene order, so child i stands for character i.
	/// </summary>
	private List<Transform> originalCharSeq;

	/// <summary>
	/// Buy-text positions set in Start: the selected one sits 7 units lower than the unselected
	/// one.
	/// </summary>
	private Vector3 unselectedTextPos;
	private Vector3 selectedTextPos;

	/// <summary>
	/// Adds 5000 coins and clears the no-ads flag, then refreshes the coin display through the
	/// notification and refreshes the no-ads buttons.
	/// </summary>
	public void TestGetMoney()
	{
		PersistentSingleton<CLogicController>.Instance.playerData.coins += 5000;
		NotificationCenter.DefaultCenter.PostNotification (this, "CoinsChanged");
		PersistentSingleton<CLogicController>.Instance.playerData.noadsUnlocked = false;
		UpdateNoadsState ();
	}

	/// <summary>
	/// Shows only the done marker once no-ads is owned; otherwise shows the buy and restore
	/// buttons.
	/// </summary>
	public void UpdateNoadsState()
	{
		if (PersistentSingleton<CLogicController>.Instance.playerData.noadsUnlocked) 
		{
			noadsDoneTransform.gameObject.SetActive (true);
			noadsTransform.gameObject.SetActive (false);
			restoreTransform.gameObject.SetActive (false);
			return;
		} else {
			noadsDoneTransform.gameObject.SetActive (false);
			noadsTransform.gameObject.SetActive (true);
			restoreTransform.gameObject.SetActive (true);
		}
	}

	/// <summary>
	/// Labels each coin pack and the no-ads button with the store's localized price; a product the
	/// manager does not return keeps its current label.
	/// </summary>
	public void UpdateBuyOthersPrices()
	{
		UM_InAppProduct prod1 = SA_Singleton<UM_InAppPurchaseManager>.instance.GetProductById ("1000coins");
		if (prod1 != null) {
			coins1000Text.text = 1000+LeanLocalization.GetTranslationText("COINS")+" "+prod1.LocalizedPrice;
		}


		UM_InAppProduct prod2 = SA_Singleton<UM_InAppPurchaseManager>.instance.GetProductById ("5000coins");
		if (prod2 != null) {
			coins5000Text.text = 5000+LeanLocalization.GetTranslationText("COINS")+" "+prod2.LocalizedPrice;
		}

		UM_InAppProduct prod3 = SA_Singleton<UM_InAppPurchaseManager>.instance.GetProductById ("2500coins");
		if (prod3 != null) {
			coins2500Text.text = 2500+LeanLocalization.GetTranslationText("COINS")+" "+prod3.LocalizedPrice;
		}

		UM_InAppProduct prod4 = SA_Singleton<UM_InAppPurchaseManager>.instance.GetProductById ("noads");
		if (prod4 != null) {
			noadsText.text = LeanLocalization.GetTranslationText("NO ADS") +  " " + prod4.LocalizedPrice;
		}
	}

	/// <summary>
	/// Entry point that takes a scroll position, which is always mapped through showingSequence.
	/// </summary>
	public void REC_ScrollRectChangeToIndex(int ix)
	{
		ScrollRectChangeToIndex (ix);
	}

	/// <summary>
	/// Maps ix through showingSequence unless isShowingSeq is false, in which case ix is already a
	/// character number; callers that hold currentIndex pass false so the index is not mapped
	/// twice.
	/// </summary>
	public void ScrollRectChangeToIndex(int ix, bool isShowingSeq = true)
	{
		int theIndex = isShowingSeq ? showingSequence [ix] : ix;

		currentIndex = theIndex;
		
		if (LeanLocalization.Instance.CurrentLanguage == "Chinese") 
		{
			this.name.text = charNames_cn [currentIndex];
		} else {
			this.name.text = charNames [currentIndex];
		}
		// NONE adds no suffix; any other skill appends ": " and its localized description.
		if (skillTypes [currentIndex] != CSpecialSkills.SkillType.NONE) {
			this.name.text += ": ";
			this.name.text += CSpecialSkills.DescriptionForSkillType (skillTypes [currentIndex]);
		}

		// Three button states: the selected character disables the button, an unlocked one offers
		// select, and a locked one shows its coin price or store price with the icon.
		if (theIndex == PersistentSingleton<CLogicController>.Instance.playerData.selectedChar) {
			this.confirmBuyButton.interactable = false;
			this.buyButtonText.text = LeanLocalization.GetTranslationText("SELECTED");
			this.buyButtonIconImage.enabled = false;
			this.buyButtonText.transform.localPosition = selectedTextPos;
		} else if (HasCharUnlocked (theIndex)) {
			this.confirmBuyButton.interactable = true;
			this.buyButtonIconImage.enabled = false;
			this.buyButtonText.text = LeanLocalization.GetTranslationText("SELECT");
			this.buyButtonText.transform.localPosition = unselectedTextPos;
		} else {
			this.confirmBuyButton.interactable = true;
			this.buyButtonIconImage.enabled = true;
			
			// The store lookup uses the English name whatever the display language, because
			// product ids come from charNames.
			string productName = charNames [currentIndex];
			int includedCoins = charCoins [theIndex];
			if (includedCoins < 0) {
				UM_InAppProduct prod = SA_Singleton<UM_InAppPurchaseManager>.instance.GetProductById (productName);
				if (prod != null) {
					this.buyButtonText.text = prod.LocalizedPrice;
				} else {
					// When the store returns no product, a translated fallback label is shown
					// instead of a price.
					this.buyButtonText.text = LeanLocalization.GetTranslationText("$0.99");
				}
			} else {
				this.buyButtonText.text = "" + includedCoins;
			}
			this.buyButtonText.transform.localPosition = unselectedTextPos;
		}

		// The left arrow hides only for character 0 and the right arrow only for the character
		// last in showingSequence; both tests compare character numbers.
		if (theIndex == 0) {
			this.goLeft.gameObject.SetActive (false);
		} else {
			this.goLeft.gameObject.SetActive (true);
		}
		
		if (theIndex == showingSequence [showingSequence.Count - 1]) {
			this.goRight.gameObject.SetActive (false);
		} else {
			this.goRight.gameObject.SetActive (true);
		}
	}
	
	/// <summary>
	/// Acts on currentIndex. An unlocked character becomes selected. A locked one with a negative
	/// price starts a store purchase; otherwise coins are spent if the balance covers the price.
	/// </summary>
	public void BuyButtonTapped()
	{
		isRestoring = false;
		int includedCoins = charCoins [currentIndex];
		if (HasCharUnlocked (currentIndex)) {
			//Select button
			PersistentSingleton<CLogicController>.Instance.playerData.selectedChar = currentIndex;
			// currentIndex is already a character number, so false skips the showingSequence
			// mapping.
			ScrollRectChangeToIndex (currentIndex, false);
		} else {
			//Buy Or want
			if (includedCoins < 0) {
				//Buy via real cash
				if (Application.isEditor) {
					// In the editor, cash characters unlock at once without going through the
					// store.
					PersistentSingleton<CLogicController>.Instance.playerData.selectedChar = currentIndex;
					NotificationCenter.DefaultCenter.PostNotification (this, "CoinsChanged");
					
					UnlockChar (currentIndex);
					ScrollRectChangeToIndex (currentIndex, false);
					
					AudioSource.PlayClipAtPoint(PersistentSingleton<CLogicController>.Instance.uiController.GetComponent<CAudioManager>().buyDone, transform.position);
					
					return;
				}
				
				
				string productName = charNames [currentIndex];

				// The loading window stays up until OnPurchaseFlowFinishedAction or
				// OnRestoreComplete dismisses it.
				loading = ROWindowsHelper.getInstance ().PopLoadingWindow ("");
				// The handler is static and is reassigned on every purchase, so only the latest
				// registration receives the result.
				UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction = delegate (UM_PurchaseResult result) {
					OnPurchaseFlowFinishedAction (result);
				};
				
				SA_Singleton<UM_InAppPurchaseManager>.instance.Purchase (productName);
				
			} else {
				//Buy via coins from persistent data
				if(PersistentSingleton<CLogicController>.Instance.playerData.coins >= includedCoins)
				{
					// Example: a balance of 1500 buying a 1300 character leaves 200; the check
					// above keeps the balance from going negative.
					PersistentSingleton<CLogicController>.Instance.playerData.coins -= includedCoins;
					PersistentSingleton<CLogicController>.Instance.playerData.selectedChar = currentIndex;
					NotificationCenter.DefaultCenter.PostNotification (this, "CoinsChanged");
					
				UnlockChar (currentIndex);
				ScrollRectChangeToIndex (currentIndex, false);
				
				
				AudioSource.PlayClipAtPoint(PersistentSingleton<CLogicController>.Instance.uiController.GetComponent<CAudioManager>().buyDone, transform.position);
					
					//GA
					Umeng.GA.Buy("char"+currentIndex,1,includedCoins);
				}
				else
				{
					//Not enough coins
					ROWindowsHelper.getInstance().PopConfirmWindow("", LeanLocalization.GetTranslationText("COINS_NOT_ENOUGH"), false, null);
				}
			}
		}
	}

	/// <summary>
	/// Unlocked state lives only in playerData.charUnlocked.
	/// </summary>
	private bool HasCharUnlocked(int index)
	{
		if (PersistentSingleton<CLogicController>.Instance.playerData.charUnlocked.Contains (index)) 
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// Skips duplicates so charUnlocked holds each index once, and Set_charUnlocked runs only when
	/// the list changed.
	/// </summary>
	private void UnlockChar(int index)
	{
		if (HasCharUnlocked (index) == false) {
			PersistentSingleton<CLogicController>.Instance.playerData.charUnlocked.Add (index);
			PersistentSingleton<CLogicController>.Instance.playerData.Set_charUnlocked ();
		}
	}

	/// <summary>
	/// Same flow as the coin packs: show the loading window, register the shared handler, then ask
	/// the store for the "noads" product.
	/// </summary>
	public void NoAdsButtonTapped()
	{
		isRestoring = false;
		loading = ROWindowsHelper.getInstance ().PopLoadingWindow ("");
		
		UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction = delegate (UM_PurchaseResult result) {
			OnPurchaseFlowFinishedAction(result);
		};
		
		SA_Singleton<UM_InAppPurchaseManager>.instance.Purchase ("noads");
	}

	public void Coins1000ButtonTapped()
	{
		isRestoring = false;
		// In the editor, the 1000 coins are granted locally and the effect is shown, then removed
		// when the confirm window's callback runs.
		if (Application.isEditor) {
			PersistentSingleton<CLogicController>.Instance.playerData.coins += 1000;
			NotificationCenter.DefaultCenter.PostNotification (this, "CoinsChanged");

			Transform effTransform = Instantiate (buyCoinEffectPrefab, new Vector3(-1335, 42, 0), Quaternion.identity) as Transform;
			AudioSource.PlayClipAtPoint(PersistentSingleton<CLogicController>.Instance.uiController.GetComponent<CAudioManager>().buyDone, transform.position);
			ROWindowsHelper.getInstance().PopConfirmWindow("", LeanLocalization.GetTranslationText("BUY_1000_WORD"), false, (bool done) => { Destroy(effTransform.gameObject);});

		} else {
			loading = ROWindowsHelper.getInstance ().PopLoadingWindow ("");
			UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction = delegate (UM_PurchaseResult result) {
				OnPurchaseFlowFinishedAction (result);
			};
			SA_Singleton<UM_InAppPurchaseManager>.instance.Purchase ("1000coins");
		}
	}
	/// <summary>
	/// Store-only purchase of the 2500 pack; the coins are added in OnPurchaseFlowFinishedAction.
	/// </summary>
	public void Coins2500ButtonTapped()
	{
		isRestoring = false;
		loading = ROWindowsHelper.getInstance ().PopLoadingWindow ("");
		UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction = delegate (UM_PurchaseResult result) {
			OnPurchaseFlowFinishedAction (result);
		};
		SA_Singleton<UM_InAppPurchaseManager>.instance.Purchase ("2500coins");
	}
	/// <summary>
	/// Store-only purchase of the 5000 pack; the coins are added in OnPurchaseFlowFinishedAction.
	/// </summary>
	public void Coins5000ButtonTapped()
	{
		isRestoring = false;
		loading = ROWindowsHelper.getInstance ().PopLoadingWindow ("");
		UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction = delegate (UM_PurchaseResult result) {
			OnPurchaseFlowFinishedAction (result);
		};
		SA_Singleton<UM_InAppPurchaseManager>.instance.Purchase ("5000coins");
	}

	/// <summary>
	/// Shared result handler for store purchases and for products delivered during a restore. It
	/// dismisses the loading window, grants the reward by product id, plays the sound on success
	/// and shows an alert unless restoring.
	/// </summary>
	private void OnPurchaseFlowFinishedAction(UM_PurchaseResult result)
	{
		if (loading != null) {
			ROWindowsHelper.getInstance().DismissMenuAndLayBlackLayerNoAnimation(loading, false);
			loading = null;
		}
		if (result.isSuccess) {
			string popText = "";
			bool needEffectClick = true;
			// Product ids are compared as exact strings; an id that matches none of these branches
			// grants nothing.
			if(result.product.id == "noads")
			{
				popText = LeanLocalization.GetTranslationText("NOADS_UNLOCK_WORD");
				PersistentSingleton<CLogicController>.Instance.playerData.noadsUnlocked = true;
				UpdateNoadsState();
				Umeng.GA.Pay(1.99, Umeng.GA.PaySource.AppStore, "noads",1,2500);
			}
			else if(result.product.id == "1000coins")
			{
				popText = LeanLocalization.GetTranslationText("BUY_1000_WORD");
				PersistentSingleton<CLogicController>.Instance.playerData.coins += 1000;
				NotificationCenter.DefaultCenter.PostNotification (this, "CoinsChanged");
				Umeng.GA.Pay(0.99, Umeng.GA.PaySource.AppStore, "1000 coins",1,1000);
			}
			else if(result.product.id == "5000coins")
			{
				popText = LeanLocalization.GetTranslationText("BUY_5000_WORD");
				PersistentSingleton<CLogicController>.Instance.playerData.coins += 5000;
				NotificationCenter.DefaultCenter.PostNotification (this, "CoinsChanged");
				Umeng.GA.Pay(2.99, Umeng.GA.PaySource.AppStore, "5000 coins",1,5000);
			}
			else if(result.product.id == "2500coins")
			{
				popText = LeanLocalization.GetTranslationText("BUY_2500_WORD");
				PersistentSingleton<CLogicController>.Instance.playerData.coins += 2500;
				NotificationCenter.DefaultCenter.PostNotification (this, "CoinsChanged");
				Umeng.GA.Pay(1.99, Umeng.GA.PaySource.AppStore, "2500 coins",1,2500);
			}
			else if(result.product.id == "Alien" || 
			        result.product.id == "Chook" || 
			        result.product.id == "Blueman" || 
			        result.product.id == "Spider" || 
			        result.product.id == "Beer")
			{
				popText = LeanLocalization.GetTranslationText("Purchase success. Character unlocked!");
				// Defaults to 0 if the id is not in charNames. Each listed id is a charNames
				// entry, so the scan finds it; for example "Spider" gives index 12.
				int index = 0;
				for (int i = 0 ;i < charNames.Length; ++i)
				{
					if(charNames[i] == result.product.id)
					{
						index = i;
						break;
					}
				}
				// Character purchases show a plain confirm window without the coin effect.
				needEffectClick = false;
				this.UnlockChar(index);
				PersistentSingleton<CLogicController>.Instance.playerData.selectedChar = index;
				ScrollRectChangeToIndex (index, false);
				Umeng.GA.Pay(0.99, Umeng.GA.PaySource.AppStore, "new char",1,1000);
			}
			
			// During a restore, data is still granted and the sound still plays, but no window
			// opens.
			if(isRestoring == false)
			{
				if(needEffectClick)
				{
					Transform effTransform = Instantiate (buyCoinEffectPrefab, new Vector3(-1335, 42, 0), Quaternion.identity) as Transform;
					ROWindowsHelper.getInstance().PopConfirmWindow("", popText, false, (bool done) => { Destroy(effTransform.gameObject);});
				}
				else
				{
					ROWindowsHelper.getInstance().PopConfirmWindow("", popText, false, null);
				}
			}
			
			print("Product " + result.product.id + " purchase Success");
			AudioSource.PlayClipAtPoint(PersistentSingleton<CLogicController>.Instance.uiController.GetComponent<CAudioManager>().buyDone, transform.position);
		} else {
			//No alert for restore
			if(isRestoring == false)
			{
				print("Product " + result.product.id + " purchase Failed");
				ROWindowsHelper.getInstance().PopConfirmWindow("", LeanLocalization.GetTranslationText("BUY_FAILED"), false, null);
			}
		}
	}
	/// <summary>
	/// Sets isRestoring first so that results delivered during the restore stay silent, then
	/// registers both the shared purchase handler and a restore-complete handler before starting
	/// the restore.
	/// </summary>
	public void RestoreButtonTapped()
	{
		isRestoring = true;
		loading = ROWindowsHelper.getInstance ().PopLoadingWindow ("");
		UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction = delegate (UM_PurchaseResult result) {
			OnPurchaseFlowFinishedAction (result);
		};
		
		ISN_Singleton<IOSInAppPurchaseManager>.instance.OnRestoreComplete = delegate(IOSStoreKitRestoreResponce result) {
			OnRestoreComplete(result);
		};
		
		SA_Singleton<UM_InAppPurchaseManager>.instance.RestorePurchases ();
	}

	/// <summary>
	/// Dismisses the loading window if the purchase handler has not already done so, shows an alert
	/// only on success, and ends restore mode so later purchases show their alerts again.
	/// </summary>
	private void OnRestoreComplete(IOSStoreKitRestoreResponce result)
	{
		if (loading != null) {
			ROWindowsHelper.getInstance().DismissMenuAndLayBlackLayerNoAnimation(loading, false);
			loading = null;
		}
		if (result.IsSucceeded) {
			ROWindowsHelper.getInstance().PopConfirmWindow("", LeanLocalization.GetTranslationText("Restore success."), false, null);
		}
		isRestoring = false;
	}
	
	
	/// <summary>
	/// showingSequence must be replaced before UpateCharSeq, which lays out the children from it.
	/// </summary>
	void Start () {

		showingSequence = CCube.showingSequence;

		UpateCharSeq ();

		// Keeps the scene's x; for example, an unselected y of 1 gives a selected y of -6.
		unselectedTextPos = new Vector3 (this.buyButtonText.transform.localPosition.x, 1, 0);
		selectedTextPos = unselectedTextPos;
		selectedTextPos.y -= 7;
		UpdateNoadsState ();

		// Screens wider than a 0.56 width-to-height ratio shrink the panel evenly: a 3:4 screen
		// has a ratio of 0.75, so the scale is 0.56 / 0.75 ≈ 0.747, while narrower screens keep
		// scale 1.
		float screenRate = (float)Screen.width / (float)Screen.height;
		float neededMinRate = 0.56f;
		if (screenRate > neededMinRate) 
		{
			float scaleRate = neededMinRate / screenRate;
			mainPanel.GetComponent<RectTransform>().localScale = new Vector3 (scaleRate, scaleRate, 1);
		}
		
		UpdateBuyOthersPrices ();



	}
	
	/// <summary>
	/// Reorders the scroll content to match showingSequence. It records each child and its position
	/// and detaches all of them to the ScrollRect. Then, for each slot i, it moves child
	/// showingSequence[i] to slot i's old position and re-parents it, so sibling order follows the
	/// sequence. It needs at least as many children as sequence entries, and every entry must be
	/// below the child count; children not in the sequence stay under the ScrollRect.
	/// </summary>
	private void UpateCharSeq()
	{
		originalCharSeq = new List<Transform>();
		List<Vector3> posSeq = new List<Vector3>();
		for (int i = 0; i < scrollRect.content.childCount; ++i) {
			Transform tm = scrollRect.content.GetChild(i);
			originalCharSeq.Add(tm);
			posSeq.Add(tm.position);
		}
		
		for (int i = 0; i < originalCharSeq.Count; ++i) {
			Transform tm = originalCharSeq[i];
			// Detaching first lets the re-parent loop append the children in sequence order.
			tm.SetParent(scrollRect.transform);
		}
		for (int i = 0; i < showingSequence.Count; ++i) {
			
			int origSeq = showingSequence[i];
			
			Vector3 pos = posSeq[i];


			originalCharSeq[origSeq].position = pos;
			
			
			originalCharSeq[origSeq].SetParent(scrollRect.content);
		}
	}

	void Update () {
	
	}
	


}
