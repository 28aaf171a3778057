using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Cytera.DMOAnalytics;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using IAP = StoreIAPManager.IAP;

// The store, purchases, the parents' gates, the parent links and analytics.
public class StoreTests : World, IDisposable
{
	StoreIAPManager store;
	GameObject gatePanel;
	AgeGateManager gate;

	public StoreTests()
	{
		NewInstall();
	}

	// The next test starts as a new install too, with the network on.
	void IDisposable.Dispose()
	{
		base.Dispose();
		NewInstall();
	}

	// What a new start of the app has: no store connection, the build read again from the bundle
	// id, the network on and the downloads done.
	static void NewInstall()
	{
		foreach (var name in new[] { "m_StoreController", "m_StoreExtensionProvider" })
		{
			typeof(UnityIAPManager).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		}
		BuildOptionHolder.runtimeBuildOption = null;
		StoreIAPManager.Instance = null;
		Engine.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		AssetBundleAmpsLoader.downloadsCompleted = true;
	}

	static string Id(IAP iap)
	{
		return "iap." + iap.ToString().ToLower();
	}

	// A component on an object not shown yet, so that the inspector's fields are set before it wakes.
	static T Hidden<T>(string name = null) where T : Component
	{
		var go = new GameObject(name ?? typeof(T).Name);
		go.SetActive(false);
		return go.AddComponent<T>();
	}

	static T Child<T>(GameObject parent, string name) where T : Component
	{
		var go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go.AddComponent<T>();
	}

	// The store object as the scene holds it: the manager, its inventory (one product a value of
	// the enum, in its order) and Unity IAP's manager; the age gate panel with its gate and keypad,
	// hidden. Two frames: the store connects and answers.
	void Store(params (IAP iap, string price)[] prices)
	{
		foreach (var p in prices)
		{
			FakeStore.SetPrice(Id(p.iap), decimal.Parse(p.price, System.Globalization.CultureInfo.InvariantCulture), "USD", "$" + p.price);
		}
		var go = new GameObject("Store");
		go.AddComponent<StoreInventory>().inventory = Enum.GetValues(typeof(IAP)).Cast<IAP>()
			.Select(i => new StoreInventory.IAPInventoryItem { name = Id(i), iosName = Id(i), googleplayName = Id(i) + "_goo" }).ToArray();
		store = go.AddComponent<StoreIAPManager>();
		go.AddComponent<UnityIAPManager>();
		gatePanel = new GameObject("AgeGatePanel");
		gatePanel.AddComponent<UIPanel>();
		gatePanel.SetActive(false);
		gate = Gate<AgeGateManager>(gatePanel);
		gate.context = "store";
		store.ageGatePanel = gatePanel;
		Engine.Step(2);
	}

	// A gate under the parent: the label of the digits asked, the label of those typed and the
	// keypad that CreateAgeGateNumberButtons fills from a key whose UIButtonMessage tells the gate.
	static T Gate<T>(GameObject parent) where T : Component
	{
		var t = Child<T>(parent, typeof(T).Name);
		var key = new GameObject("Key");
		key.AddComponent<UIButtonMessage>().target = t.gameObject;
		key.GetComponent<UIButtonMessage>().functionName = "OnNumberPressed";
		Child<UILabel>(key, "Label");
		Child<UIGrid>(t.gameObject, "Keypad").gameObject.AddComponent<CreateAgeGateNumberButtons>().numberButtonTemplate = Engine.MakeAsset(key);
		((dynamic)t).textEnteredLabel = Child<UILabel>(t.gameObject, "Entered");
		((dynamic)t).targetAsWords = Child<UILabel>(t.gameObject, "Asked");
		return t;
	}

	// A parent hears the digits' names and presses those keys (NGUI sends OnClick to the key), or
	// the next key up for each.
	static void Answer(Component gate, bool wrong = false)
	{
		var keys = gate.transform.Find("Keypad").GetComponentsInChildren<UIButtonMessage>();
		foreach (var word in gate.transform.Find("Asked").GetComponent<UILabel>().text.Split(", "))
		{
			int digit = (DigitHeard(word) + (wrong ? 1 : 0)) % 10;
			var key = keys.FirstOrDefault(k => k.GetComponentInChildren<UILabel>().text == digit.ToString());
			Assert.True(key != null, "no key for " + digit);
			key.SendMessage("OnClick");
		}
	}

	// Passes the store's gate and lets the store answer the purchase.
	void PassGate()
	{
		Engine.Step();
		Answer(gate);
		Engine.Step(2);
	}

	// A product bought through the store, its gate and the user's payment.
	void Buy(IAP iap)
	{
		store.LockedItemClicked(iap, false);
		FakeStore.Approve(Id(iap));
		PassGate();
	}

	static BuyIAPButton BuyButton(IAP iap, params IAP[] parents)
	{
		var b = Make<BuyIAPButton>(iap.ToString());
		b.iap = iap;
		b.parentIAPs = parents;
		b.priceLabel = Child<UILabel>(b.gameObject, "Price");
		b.checkmark = Child<UISprite>(b.gameObject, "Tick");
		return b;
	}

	static bool Ticked(BuyIAPButton b)
	{
		return b.checkmark.alpha == 1f && b.priceLabel.alpha == 0f;
	}

	static List<KeyValuePair<string, Dictionary<string, object>>> Events(string name)
	{
		return DMOAnalytics.SharedAnalytics.Events.Where(e => e.Key == name).ToList();
	}

	[Fact]
	public void BuyABookOrPlayset()
	{
		Store((IAP.MickeyPages, "2.99"), (IAP.DocExamRoom, "3.99"));
		var book = BuyButton(IAP.MickeyPages);
		var playset = BuyButton(IAP.DocExamRoom);
		Engine.Step();
		Assert.Equal(new[] { "$2.99", "$3.99" }, new[] { book.priceLabel.text, playset.priceLabel.text });
		Assert.False(Ticked(book) || Ticked(playset));

		book.SendMessage("OnClick");
		Assert.True(gatePanel.activeSelf);
		FakeStore.Approve(Id(IAP.MickeyPages));
		PassGate();
		Assert.False(gatePanel.activeSelf);
		Assert.True(Ticked(book));

		// The store refuses the playset: it stays unpaid.
		playset.SendMessage("OnClick");
		PassGate();
		Assert.False(Ticked(playset));
		Assert.Contains(Engine.Log, l => l.Contains("OnPurchaseFailed"));

		var paid = Assert.Single(Events("payment_action")).Value;
		Assert.Equal(("USD", "-2.99", "Mickey Colouring Pages"), ((string)paid["currency"], (string)paid["amount_paid"], (string)paid["type"]));
		Assert.Equal(Id(IAP.MickeyPages), ((Dictionary<string, object>)paid["item"])["item_id"]);
	}

	// The gate asks three of the ten digits each time it opens; every one has its key.
	[Fact]
	public void GateAsksOnlyDigitsItsKeypadHas()
	{
		Store();
		for (int i = 0; i < 20; i++)
		{
			Buy(IAP.SofiaPages + i);
			Assert.False(gatePanel.activeSelf);
		}
	}

	// Each payment carries its product's own label, also past the buy-N tiers.
	[Fact]
	public void PaymentLabelsFollowTheProducts()
	{
		Store();
		foreach (var iap in new[] { IAP.PrincessPages, IAP.LionGuard, IAP.DoryPages, IAP.ElenaPages, IAP.PuppyDog })
		{
			Buy(iap);
		}
		Assert.Equal(new[] { "Princess Pages", "Lion Guard Pages", "FindingDory Pages", "Elena Pages", "PuppyDog Pages" },
			Events("payment_action").Select(e => e.Value["type"]));
	}

	// The buy-8 offer drops one tier for each single book owned; any tier owns the singles.
	[Fact]
	public void BuyEightTierDropsOneStepABookOwned()
	{
		Store();
		var tiers = store.gameObject.AddComponent<BuyAllManager>();
		Assert.Equal(IAP.Buy8_8, tiers.validBuy8Iap());
		Buy(IAP.MickeyPages);
		Assert.Equal(IAP.Buy8_7, tiers.validBuy8Iap());
		Buy(IAP.DocPages);
		Assert.Equal(IAP.Buy8_6, tiers.validBuy8Iap());
		Assert.False(tiers.IsPurchased(IAP.FrozenPages));
		Buy(IAP.Buy8_6);
		Assert.True(tiers.IsPurchased(IAP.FrozenPages));
		Assert.False(tiers.IsPurchased(IAP.GoodDinoPages));
	}

	// A bundle ticks the buttons of the products it holds; the best-value offer leaves once bought.
	[Fact]
	public void BundleTicksItsPartsAndHidesBestValue()
	{
		Store((IAP.BuyAllPlaysets, "9.99"), (IAP.BuyAll6Playsets, "12.99"));
		store.currentBestValue = IAP.BuyAllPlaysets;
		var best = Hidden<BestValueButton>();
		best.priceLabel = Child<UILabel>(best.gameObject, "Price");
		best.gameObject.SetActive(true);
		var exam = BuyButton(IAP.DocExamRoom, IAP.BuyAllPlaysets, IAP.BuyAll6Playsets);
		var lab = BuyButton(IAP.SofiaLab, IAP.BuyAll6Playsets);
		Engine.Step();
		Assert.Equal("$9.99", best.priceLabel.text);

		best.SendMessage("OnClick");
		FakeStore.Approve(Id(IAP.BuyAllPlaysets));
		PassGate();
		Assert.False(best.gameObject.activeSelf);
		Assert.True(Ticked(exam));
		Assert.False(Ticked(lab));
	}

	// Purchases are kept on the device: a new start shows them owned, and restore asks Apple's store
	// only on Apple's devices; offline it warns instead.
	[Fact]
	public void PurchasesStayOwnedAfterARestart()
	{
		Store();
		Buy(IAP.FrozenPages);
		Engine.Reset();
		NewInstall();
		Store();
		var frozen = BuyButton(IAP.FrozenPages);
		var sofia = BuyButton(IAP.SofiaPages);
		Engine.Step();
		Assert.True(Ticked(frozen));
		Assert.False(Ticked(sofia));

		store.RestorePurchases();
		Assert.Contains(Engine.Log, l => l.Contains("RestorePurchases FAIL. Not supported on this platform"));
		Engine.Reachability = NetworkReachability.NotReachable;
		store.RestorePurchases();
		Assert.Equal("Internet not available", AndroidPopUp.Current.Title);
	}

	// Offline a buy button only warns; a locked playset still opens the gate, a locked book does not.
	[Fact]
	public void OfflineTapsOnlyWarn()
	{
		Store();
		var button = BuyButton(IAP.MickeyPages);
		var book = Make<LockedIAPButton>();
		var playset = Make<LockedIAPButton>();
		playset.isPlaysetPurchase = true;
		Engine.Step();
		Engine.Reachability = NetworkReachability.NotReachable;
		button.SendMessage("OnClick");
		book.SendMessage("OnClick");
		Assert.False(gatePanel.activeSelf);
		Assert.IsType<AndroidMessage>(AndroidPopUp.Current);
		playset.SendMessage("OnClick");
		Assert.True(gatePanel.activeSelf);
		Assert.True(store.isPlaysetPurchase);
	}

	// A locked book in the shelf opens its preview: the price, its pages, its logo; buying goes by
	// the upsell, whose offer or skip each lead to the gate for their own product.
	[Fact]
	public void BookPreviewAndUpsell()
	{
		Store((IAP.MickeyPages, "2.99"), (IAP.DocPages, "1.99"), (IAP.Buy8_8, "9.99"));
		var page = new GameObject("PageTemplate");
		page.AddComponent<UISprite>();
		Resources.Add("StoreTests/Page", page);
		var colouringBook = Hidden<ColouringBook>();
		colouringBook.bookPages = new[]
		{
			new ColouringBook.BookPages { iap = IAP.MickeyPages, pageSprites = new[] { "m1", "m2" } },
			new ColouringBook.BookPages { iap = IAP.DocPages, pageSprites = new[] { "d1" } },
		};
		var preview = Make<ColouringBookPreview>();
		preview.colouringBook = colouringBook;
		preview.pageTemplatePath = "StoreTests/Page";
		preview.logos = new[] { new GameObject("MickeyLogo"), new GameObject("DocLogo") };
		preview.pagesPreview = new GameObject("Pages");
		preview.pagesGrid = Child<UIGrid>(preview.pagesPreview, "Grid");
		preview.buyButton = Child<UIButtonMessage>(preview.gameObject, "Buy").gameObject;
		preview.buyButton.GetComponent<UIButtonMessage>().target = preview.gameObject;
		preview.buyButton.GetComponent<UIButtonMessage>().functionName = "PurchaseTapped";
		Child<UILabel>(preview.buyButton, "Price");
		preview.pagesPreview.SetActive(false);
		var upsell = new GameObject("Upsell");
		upsell.SetActive(false);
		var offer = Child<UpsellButton>(upsell, "Offer");
		offer.iap = IAP.Buy8_8;
		Child<UILabel>(offer.gameObject, "Price");
		Child<UpsellSkipButton>(upsell, "Skip").colouringBookPreview = preview;
		var books = new[] { Shelf(ColouringBook.Book.Mickey1, IAP.MickeyPages, preview, upsell), Shelf(ColouringBook.Book.Mickey2, IAP.DocPages, preview, upsell) };
		Engine.Step();

		books[0].SendMessage("OnClick");
		Engine.Step();
		Assert.True(preview.pagesPreview.activeSelf);
		Assert.Equal("$2.99", preview.buyButton.GetComponentInChildren<UILabel>().text);
		Assert.Equal(new[] { "m1", "m2" }, preview.pagesGrid.GetComponentsInChildren<UISprite>().Select(s => s.spriteName));
		Assert.Equal(new[] { true, false }, preview.logos.Select(l => l.activeSelf));
		preview.buyButton.SendMessage("OnClick");
		Assert.Equal("$9.99", upsell.GetComponentInChildren<UILabel>().text);
		upsell.transform.Find("Skip").SendMessage("OnClick");
		FakeStore.Approve(Id(IAP.MickeyPages));
		PassGate();
		Assert.True(store.isPurchased(IAP.MickeyPages));
		Assert.True(books[0].transform.Find("PrintIcon").gameObject.activeSelf);

		books[1].SendMessage("OnClick");
		Engine.Step();
		Assert.Equal("$1.99", preview.buyButton.GetComponentInChildren<UILabel>().text);
		Assert.Equal(new[] { "d1" }, preview.pagesGrid.GetComponentsInChildren<UISprite>().Select(s => s.spriteName));
		preview.buyButton.SendMessage("OnClick");
		upsell.transform.Find("Offer").SendMessage("OnClick");
		FakeStore.Approve(Id(IAP.Buy8_8));
		PassGate();
		Assert.True(store.isPurchased(IAP.Buy8_8));
		Assert.False(store.isPurchased(IAP.DocPages));

		// A book the preview has no logo for shows no pages and says so.
		Shelf(ColouringBook.Book.Doc1, IAP.DocPages, preview, upsell).SendMessage("OnClick");
		Engine.Step();
		Assert.Contains("Error: You haven't set up a logo for this book.", Engine.Log);
		Assert.Empty(preview.pagesGrid.GetComponentsInChildren<UISprite>());
	}

	// Content locked unless one of the products is owned; the inspector leaves the lists empty.
	static UpdateBasedOnIAP Lock(GameObject go, params IAP[] iaps)
	{
		bool on = go.activeSelf;
		go.SetActive(false);
		var u = go.AddComponent<UpdateBasedOnIAP>();
		(u.validIAPs, u.lockedObjects, u.unlockedObjects, u.lockedScripts, u.unlockedScripts) = (iaps, new GameObject[0], new GameObject[0], new MonoBehaviour[0], new MonoBehaviour[0]);
		go.SetActive(on);
		return u;
	}

	// A book of the store's shelf, locked until its product is bought, kept there once bought.
	static BookSelection Shelf(ColouringBook.Book book, IAP iap, ColouringBookPreview preview = null, GameObject upsell = null)
	{
		var go = new GameObject(book.ToString());
		go.SetActive(false);
		Lock(go, iap);
		var b = go.AddComponent<BookSelection>();
		(b.book, b.baseIAP, b.validIAPs, b.purchasePreviewPopup, b.upsellPanel, b.destroyIfUnlocked) = (book, iap, new[] { iap }, preview, upsell, false);
		go.AddComponent<UITexture>();
		Child<UILabel>(go, "BuyInfo");
		Child<UISprite>(go, "PrintIcon").gameObject.SetActive(false);
		go.SetActive(true);
		return b;
	}

	// The store opens on the tab of the last purchase type (the tabs sit in the bar above it), hides
	// the panels beside it, and tells the app it closed when it goes.
	[Fact]
	public void StoreTabsAndStoreClosedEvent()
	{
		Store();
		var ui = new GameObject("UI");
		var home = Child<UIPanel>(ui, "Home");
		var panel = Child<UIPanel>(ui, "StorePanel").gameObject;
		panel.SetActive(false);
		var setup = panel.AddComponent<StoreSetup>();
		var tabs = new[] { Child<UIToggle>(ui, "Playsets"), Child<UIToggle>(ui, "Books") };
		tabs[0].group = tabs[1].group = 1;
		(setup.playsetTab, setup.booksTab) = (tabs[0].gameObject, tabs[1].gameObject);
		var inner = Child<UIPanel>(panel, "Grid");
		int closed = 0;
		StoreIAPManager.StoreClosedHandler count = () => closed++;
		StoreIAPManager.StoreClosed += count;
		try
		{
			panel.SetActive(true);
			Engine.Step();
			Assert.Equal((true, false), (tabs[0].value, tabs[1].value));
			Assert.False(home.gameObject.activeSelf);
			Assert.True(inner.gameObject.activeInHierarchy);
			panel.SetActive(false);
			Assert.Equal(1, closed);

			setup.SetPagesPurchase();
			panel.SetActive(true);
			Engine.Step();
			Assert.Equal((false, true), (tabs[0].value, tabs[1].value));
			panel.SetActive(false);
			Assert.Equal(2, closed);
		}
		finally
		{
			StoreIAPManager.StoreClosed -= count;
		}
	}

	// Locked content shows its padlocks until one of its products is owned, then its own objects
	// and scripts; a list of none is open to all.
	[Fact]
	public void LockOrUnlockContentByOwnership()
	{
		Store();
		var doc = Lock(new GameObject("DocRooms"), IAP.DocExamRoom, IAP.BuyAllPlaysets);
		var sofia = Lock(new GameObject("SofiaLab"), IAP.SofiaLab);
		var free = Lock(new GameObject("Free"));
		foreach (var u in new[] { doc, sofia })
		{
			u.lockedObjects = new[] { Child<UISprite>(u.gameObject, "Padlock").gameObject, null };
			u.unlockedObjects = new[] { Child<UISprite>(u.gameObject, "Door").gameObject };
			u.unlockedScripts = new MonoBehaviour[] { u.gameObject.AddComponent<LockedIAPButton>() };
			u.Refresh();
		}
		Assert.Equal((true, true, false), (doc.isLocked, sofia.isLocked, free.isLocked));
		Assert.True(doc.lockedObjects[0].activeSelf);
		Assert.False(doc.unlockedObjects[0].activeSelf || doc.unlockedScripts[0].enabled);

		Buy(IAP.BuyAllPlaysets);
		Assert.Equal((false, true), (doc.isLocked, sofia.isLocked));
		Assert.False(doc.lockedObjects[0].activeSelf);
		Assert.True(doc.unlockedObjects[0].activeSelf && doc.unlockedScripts[0].enabled);
		Assert.True(sofia.lockedObjects[0].activeSelf);
	}

	// A tap on a locked door opens the buy-packs prompt (not while the packs still download); an
	// owned one leads to its room.
	[Fact]
	public void LockedDoorOpensBuyPacksPrompt()
	{
		Store();
		store.buyPacksPrompt = new GameObject("BuyPacks");
		store.buyPacksPrompt.SetActive(false);
		var scenes = Make<SceneManager>();
		scenes.sceneDescriptions = new SceneManager.SceneDescription[0];
		var cam = Make<Camera>();
		cam.transform.position = new Vector3(0, 0, -10);
		EasyTouch.SetCamera(cam, false, true);
		Make<EasyTouch>();
		var lab = Door("LabDoor", SceneManager.SceneId.SofiaLab, IAP.SofiaLab, IAP.BuyAllPlaysets);
		var bedroom = Door("BedroomDoor", SceneManager.SceneId.SofiaBedroom, IAP.SofiaBedroom);
		bedroom.transform.position = new Vector3(3, 0, 0);
		Engine.Step();

		AssetBundleAmpsLoader.downloadsCompleted = false;
		Tap(ScreenOf(lab, cam));
		Assert.False(store.buyPacksPrompt.activeSelf);
		AssetBundleAmpsLoader.downloadsCompleted = true;
		Tap(ScreenOf(lab, cam));
		Assert.True(store.buyPacksPrompt.activeSelf);
		Assert.NotEqual(SceneManager.SceneId.SofiaLab, scenes.currentlySelectedScene);

		store.buyPacksPrompt.SetActive(false);
		Buy(IAP.SofiaLab);
		lab.SetActive(false);
		lab.SetActive(true);
		Tap(ScreenOf(lab, cam));
		Assert.False(store.buyPacksPrompt.activeSelf);
		Assert.Equal(SceneManager.SceneId.SofiaLab, scenes.currentlySelectedScene);
		Tap(ScreenOf(bedroom, cam));
		Assert.True(store.buyPacksPrompt.activeSelf);
		Assert.Equal(SceneManager.SceneId.SofiaLab, scenes.currentlySelectedScene);
	}

	// A door to a scene, with its collider, open with any of the products.
	static GameObject Door(string name, SceneManager.SceneId scene, params IAP[] iaps)
	{
		var switcher = Hidden<SofiaRoomSwitcher>(name);
		(switcher.validIAPs, switcher.nextScene) = (iaps, scene);
		switcher.gameObject.AddComponent<BoxCollider>();
		switcher.gameObject.SetActive(true);
		return switcher.gameObject;
	}

	// The parents' gate asks three spoken digits: a wrong answer gets three new ones, the right one
	// goes on, to the purchase (the store's gate) or to the parents' screen (AgeGateSofia).
	[Fact]
	public void ParentGateAsksForThreeSpokenDigits()
	{
		Store();
		store.LockedItemClicked(IAP.ElenaPages, false);
		Engine.Step();
		string asked = gate.targetAsWords.text;
		Answer(gate, true);
		Assert.True(gatePanel.activeSelf);
		Assert.Equal("", gate.textEnteredLabel.text);
		Assert.NotEqual(asked, gate.targetAsWords.text);
		Answer(gate);
		Assert.False(gatePanel.activeSelf);
		var nav = Assert.Single(Events("navigation_action")).Value;
		Assert.Equal(("Go_To_Age_Gate", "store"), ((string)nav["from_location"], (string)nav["button_pressed"]));

		var parents = new GameObject("ParentsScreen");
		parents.SetActive(false);
		var sofia = ShownGate<AgeGateSofia>();
		sofia.parentScreen = parents;
		Answer(sofia);
		Assert.True(parents.activeSelf);
		Assert.False(sofia.gameObject.activeSelf);

		// A gate that guards no purchase turns its objects over.
		var settings = ShownGate<AgeGateManager>();
		settings.isPurchaseGate = false;
		var panel = settings.transform.parent.gameObject;
		settings.gameObject.AddComponent<ToggleOnClick>().toToggle = new[] { panel, parents };
		Answer(settings);
		Assert.False(panel.activeSelf || parents.activeSelf);
	}

	// A gate on its own panel, shown.
	static T ShownGate<T>() where T : Component
	{
		var panel = new GameObject(typeof(T).Name + "Panel");
		panel.AddComponent<UIPanel>();
		panel.SetActive(false);
		var g = Gate<T>(panel);
		panel.SetActive(true);
		Engine.Step();
		return g;
	}

	// Three wrong answers close the gate: nothing is bought, the parents' screen stays shut.
	[Fact]
	public void ThreeWrongAnswersCloseTheGate()
	{
		Store();
		store.LockedItemClicked(IAP.Cars, false);
		FakeStore.Approve(Id(IAP.Cars));
		var sofia = ShownGate<AgeGateSofia>();
		sofia.parentScreen = new GameObject("ParentsScreen");
		sofia.parentScreen.SetActive(false);
		for (int i = 0; i < 3; i++)
		{
			Assert.True(gatePanel.activeSelf && sofia.gameObject.activeSelf);
			Answer(gate, true);
			Answer(sofia, true);
			Engine.Step(20);
		}
		Assert.False(gatePanel.activeSelf || sofia.gameObject.activeSelf || sofia.parentScreen.activeSelf);
		Assert.False(store.isPurchased(IAP.Cars));
	}

	// The gate's voice names what is being bought, a playset or a book.
	[Fact]
	public void GateVoiceNamesWhatIsBought()
	{
		Store();
		var voice = gatePanel.AddComponent<AgeGateDialog>();
		(voice.clips, voice.playsetsClip, voice.booksClip) = (new AudioClip[1], Clip("playsets"), Clip("books"));
		var playset = Make<LockedIAPButton>();
		(playset.iap, playset.isPlaysetPurchase) = (IAP.SofiaBedroom, true);
		var book = Make<LockedIAPButton>();
		book.iap = IAP.Happy;
		foreach (var (button, clip) in new[] { (book, "books"), (playset, "playsets") })
		{
			button.SendMessage("OnClick");
			Engine.RunFor(1.5f);
			Assert.Equal(clip, GameObject.Find("/DialogueAudioSource").GetComponent<AudioSource>().clip.name);
			gatePanel.SetActive(false);
		}
	}

	// A click, and the user's answer to the confirm dialog it shows.
	static void Confirm(Component link, AndroidDialogResult answer = AndroidDialogResult.YES)
	{
		link.SendMessage("OnClick");
		Assert.Equal(Localization.Get("ID_REDIRECT"), AndroidPopUp.Current.Message);
		AndroidPopUp.Current.Answer(answer);
	}

	// Each parent link asks first and leaves the app only on YES; those that need the network warn
	// when it is off.
	[Fact]
	public void ParentLinksOpenAfterConfirm()
	{
		var site = Make<ShowWebsiteOnClick>();
		site.httpAddress = "https://example.com/parents";
		var more = Make<ShowMoreCyteraOnClick>();
		var sheet = Make<StoreKitSheetOnClick>();
		sheet.androidAppString = "market://details?id=example.sheet";
		var cross = Make<CrossSellSetup>();
		(cross.defaultStoreLinkHD, cross.googlePlayStoreLink, cross.analyticsName) = ("https://example.com/hd", "", "cross_app");
		var gift = Hidden<AppStoreOnClick>();
		(gift.isGift, gift.androidAppString, gift.analyticsName) = (true, "market://details?id=example.gift", "gift");
		gift.gameObject.SetActive(true);
		var mail = Make<ComposeMailOnClick>();
		Engine.RunFor(1f);

		Confirm(site, AndroidDialogResult.NO);
		Assert.Empty(Engine.OpenedUrls);
		Confirm(site);
		Confirm(cross);
		Confirm(gift);
		var gate = ShownGate<AgeGateSofia>();
		gate.appStoreLink = sheet;
		Answer(gate);
		AndroidPopUp.Current.Answer(AndroidDialogResult.YES);
		mail.SendMessage("OnClick");
		Engine.RunFor(1f);
		mail.SendMessage("OnClick");
		Assert.Equal(4, Engine.OpenedUrls.Count);
		mail.SendMessage("OnClick");
		Assert.Equal(new[] { "https://example.com/parents", "https://example.com/hd", "market://details?id=example.gift", "market://details?id=example.sheet" },
			Engine.OpenedUrls.Take(4));
		Assert.StartsWith("mailto:", Engine.OpenedUrls[4]);
		Assert.Equal(Engine.BundleIdentifier, gift.appId);
		Assert.Equal(new object[] { "cross_app", "gift" }, Events("navigation_action").Select(e => e.Value["button_pressed"]));

		Confirm(more);
		var intent = Assert.Single(com.unity3d.player.UnityPlayerActivity.StartedActivities);
		Assert.Equal(("com.mobilenetwork.referralstore.DMNReferralStoreActivity", 0x10000), (intent.ClassName, intent.Flags));

		Engine.Reachability = NetworkReachability.NotReachable;
		cross.SendMessage("OnClick");
		Assert.IsType<AndroidMessage>(AndroidPopUp.Current);
		AndroidPopUp.Current.Answer(AndroidDialogResult.YES);
		Confirm(more);
		Assert.Single(com.unity3d.player.UnityPlayerActivity.StartedActivities);
		Assert.Equal(5, Engine.OpenedUrls.Count);
	}

	// The sign-up page opens on each tap; the first unlocks the soap tool, and says so once.
	[Fact]
	public void EmailSignUpUnlocksTheSoapTool()
	{
		var toolbar = new GameObject("Toolbar");
		toolbar.SetActive(false);
		var soap = Child<UISprite>(toolbar, "Soap").gameObject;
		soap.SetActive(false);
		toolbar.AddComponent<UnlockSoapTool>().SoapTool = soap;
		var signUp = Make<ShowCyteraEmailCaptureOnClick>();
		toolbar.SetActive(true);
		Assert.False(soap.activeSelf);

		signUp.SendMessage("OnClick");
		signUp.SendMessage("OnClick");
		toolbar.SetActive(false);
		toolbar.SetActive(true);
		Assert.True(soap.activeSelf);
		Assert.Equal(2, Engine.OpenedUrls.Count);
		Assert.Equal("unlock_soap", Assert.Single(Events("game_action")).Value["action"]);
	}

	// Page views with the time spent on them, taps that navigate and game actions, some once only.
	[Fact]
	public void AnalyticsLogsPagesTimesNavigationAndActions()
	{
		var parents = Hidden<LogPageViewOnEnable>();
		(parents.location, parents.logTime) = ("parents_screen", true);
		parents.gameObject.SetActive(true);
		var gallery = Make<UIPanel>("Gallery");
		gallery.gameObject.AddComponent<AnalyticsLogActiveTime>();
		var paint = Child<AnalyticsLogOnClick>(Child<UISprite>(gallery.gameObject, "Row").gameObject, "Paint");
		paint.eventName = "paint";
		var share = Make<LogNavigationActionOnClick>();
		(share.location, share.button, share.to_location) = ("gallery", "share", "share_sheet");
		var once = Make<LogGameActionOnClick>();
		(once.context, once.action, once.onceInLifeTime, once.playerpref) = ("parents screen", "tap_rate", true, "RateTapped");
		var each = Make<LogGameActionOnClick>();
		(each.context, each.action) = ("gallery", "tap_print");
		Engine.RunFor(2f);
		foreach (var c in new Component[] { paint, share, once, once, each, each })
		{
			c.SendMessage("OnClick");
		}
		parents.gameObject.SetActive(false);
		gallery.gameObject.SetActive(false);

		Assert.Equal(new object[] { "parents_screen", "Gallery" }, Events("page_view").Select(e => e.Value["location"]));
		Assert.All(Events("timing"), e => Assert.Equal(2f, float.Parse((string)e.Value["elapsed_time"]), 2));
		Assert.Equal(new object[] { "parents_screen", "Gallery" }, Events("timing").Select(e => e.Value["location"]));
		Assert.Equal(new object[] { "Gallery", "paint", "paint", "gallery", "share", "share_sheet" },
			Events("navigation_action").SelectMany(e => new[] { e.Value["from_location"], e.Value["button_pressed"], e.Value["to_location"] }));
		Assert.Equal(new object[] { "tap_rate", "tap_print", "tap_print" }, Events("game_action").Select(e => e.Value["action"]));
	}

	// The shelf puts bought books on their own grid, before or after the locked ones.
	[Fact]
	public void ShelfSortsBoughtBooksApart()
	{
		Store();
		var preview = Make<ColouringBookPreview>();
		preview.container = Child<UITable>(preview.gameObject, "Table");
		var table = preview.container.gameObject;
		preview.lockedProperties = Child<UIGrid>(table, "Locked").transform;
		preview.divider = Child<UISprite>(table, "Divider").transform;
		preview.unlockedProperties = Child<UIGrid>(table, "Bought").transform;
		var books = new[] { Shelf(ColouringBook.Book.Frozen1, IAP.FrozenPages), Shelf(ColouringBook.Book.Cars, IAP.Cars) };
		foreach (var b in books)
		{
			b.transform.parent = preview.lockedProperties;
		}
		Buy(IAP.Cars);
		preview.SortPurchasedFirst();
		Engine.Step(2);
		Assert.Equal(preview.unlockedProperties, books[1].transform.parent);
		Assert.Equal(preview.lockedProperties, books[0].transform.parent);
		Assert.Equal(new[] { "Bought", "Divider", "Locked" }, table.transform.Cast<Transform>().Select(t => t.name));
		preview.SortLockedFirst();
		Engine.Step(2);
		Assert.Equal(new[] { "Locked", "Divider", "Bought" }, table.transform.Cast<Transform>().Select(t => t.name));
	}
}
