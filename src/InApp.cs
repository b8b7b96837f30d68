/*
 * Tracks whether the Highland Run unlock is owned and turns ads and store features on or off to
 * match. Ownership is kept in the static HasHighlandRun and saved in PlayerPrefs under HighlandRun
 * as 1 or 0. Awake restores it and starts billing, then either starts the ad services or, when the
 * unlock is owned, resets the score and pause anchors. Purchase, restore and game start or end
 * arrive as Messenger events that Start registers and OnDestroy removes. Handlers that need the
 * main menu or a product query only set a flag, and Update acts on it the next frame.
 */
using UnityEngine;

public class InApp : MonoBehaviour {
	public UIButton star;
	public UIButton star2;

	/// <summary>
	/// Set by the purchase and restore handlers; Update clears it and brings in the MainMenu panel
	/// once.
	/// </summary>
	bool latePanelChange = false;
	
	public UIPanelManager panelManager;

	public static bool HasHighlandRun = false;
	public static string[] productIDs = new string[1];
	public static bool created = false;
	public static bool billingSupported = false;
	public static bool queryProducts = false;
	
	public Transform scoreLocation;
	public Transform pauseLocation;

	// Use this for initialization
	void Awake () {
		GoogleIAB.init ("YOUR_GOOGLE_PLAY_PUBLIC_KEY");
	
		productIDs[0] = "highland_run_castle";
		
		if(PlayerPrefs.HasKey("HighlandRun")) {
			// Any stored value other than 1 counts as not owned.
			HasHighlandRun = PlayerPrefs.GetInt("HighlandRun") == 1 ? true : false;	
		} else {
			HasHighlandRun = false;
			// On a first run this stores 0, so the key exists from then on.
			PlayerPrefs.SetInt("HighlandRun", 0);
			
			PlayerPrefs.Save();
		}
        if (!HasHighlandRun)
        {
		    ChartBoostAndroid.init("YOUR_CHARTBOOST_APP_ID", "YOUR_CHARTBOOST_APP_SIGNATURE");
            AdMobAndroid.init("YOUR_ADMOB_PUBLISHER_ID");
        }
        else
        {
            CheckPauseAndScorePositions();
        }

        SetStar();
	}


	void OnProRestored() {
		HasHighlandRun = true;
		
		PlayerPrefs.SetInt("HighlandRun", 1);
		
		PlayerPrefs.Save();
		
		SetStar();
	}
	
	void CheckPauseAndScorePositions() {
		scoreLocation.localPosition = Vector3.zero;
		pauseLocation.localPosition = Vector3.zero;
	}
	
	public static void RequestProductData() {
		GoogleIAB.queryInventory(productIDs);
	}

	public static void ShowBanner() {
		// created chooses between creating a smart banner at the top centre and showing the
		// existing one again through hideBanner(false).
		if(!created)
			AdMobAndroid.createBanner(AdMobAndroidAd.smartBanner, AdMobAdPlacement.TopCenter);
		else
			AdMobAndroid.hideBanner(false);
	}
	
	public static void HideBanner() {
		AdMobAndroid.hideBanner(true);
	}
	
	
	void SetStar() {
		if(HasHighlandRun) {
			star.Hide (false);
			star2.Hide(false);
		} else {
			star.Hide(true);
			star2.Hide(true);
		}
	}
	
	void OnHighlandRunPurchased() {
		HasHighlandRun = true;
		
		PlayerPrefs.SetInt("HighlandRun", 1);
		
		latePanelChange = true;
		
		SetStar();
		
		FlurryAndroid.logEvent("Highland Run Purchased", false);
		
		PlayerPrefs.Save();
		
		CheckPauseAndScorePositions();
	}
	
	void OnPurchasesRestored() {
		HasHighlandRun = true;
		
		PlayerPrefs.SetInt("HighlandRun", 1);
		
		latePanelChange = true;
		
		SetStar();
		
		FlurryAndroid.logEvent("Purchases Restored", false);
		
		PlayerPrefs.Save();
	}
	
	public static void PurchaseHighlandRun() {
		// Does nothing until the BillingSupported event has set billingSupported.
		if(billingSupported) {
			GoogleIAB.purchaseProduct("highland_run_castle");
		}
	}
	
	void Start () {
		Messenger.AddListener("ProPurchased",OnHighlandRunPurchased);
		Messenger.AddListener("ProRestored",OnProRestored);
		Messenger.AddListener("PurchasesRestored",OnPurchasesRestored);
		Messenger.AddListener("GameCompleted",OnGameComplete);
		Messenger<int>.AddListener ("GameStarted",OnGameStart);
		Messenger.AddListener("BillingSupported",OnBillingSupported);
	}
	
	void OnBillingSupported() {
		billingSupported = true;
		
		queryProducts = true;
	}
	
	void OnGameStart(int i) {
		if(!HasHighlandRun) {
			ChartBoostAndroid.cacheInterstitial("GameEnd");
			ShowBanner();
		}
	}
	
	void OnGameComplete() {
		if(!HasHighlandRun) {
			ChartBoostAndroid.showInterstitial("GameEnd");
			HideBanner();
		}
	}
	
	void OnDestroy() {
		Messenger.RemoveListener("ProPurchased",OnHighlandRunPurchased);
		Messenger.RemoveListener("ProRestored",OnProRestored);
		Messenger.RemoveListener("PurchasesRestored",OnPurchasesRestored);
		Messenger.RemoveListener("BillingSupported",OnBillingSupported);
		Messenger.RemoveListener("GameCompleted",OnGameComplete);
		Messenger<int>.RemoveListener ("GameStarted",OnGameStart);	
	}
	
	// Update is called once per frame
	void Update () {
		if(latePanelChange) {
			latePanelChange = false;
			
			panelManager.BringIn("MainMenu");
		}
		// Set by OnBillingSupported; the flag is cleared here, so the inventory query runs once
		// for each signal.
		if(queryProducts) {
			RequestProductData();
			
			queryProducts = false;
		}
	}
}
