// The game's two scenes, built as Unity loads them from the scene files: the loader (PGDBUpdater) and
// "Main" (the managers, PGVars with its prefabs and targets, the board and every window). Each
// manager and window object is named after its class. Objects are wired while their roots are
// inactive, then woken in order, so each Awake finds the singletons it reads.
using System;
using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine;

/// <summary>
/// Builds each scene's objects in code when EngineHost loads the scene by name. Every builder
/// collects its roots through Obj and must end with Wake, because nothing in a collected root runs
/// until Wake activates it.
/// </summary>
static class Scenes
{
	/// <summary>Each window's name and the part its Open shows.</summary>
	public static readonly Dictionary<string, GameObject> Windows = new Dictionary<string, GameObject>();
	/// <summary>
	/// Roots that Obj has made and marked to be woken. Wake activates them and then empties the
	/// list, so one build's roots do not carry into the next build.
	/// </summary>
	static readonly List<GameObject> roots = new List<GameObject>();

	/// <summary>
	/// Game.Start loads "Loader" right after calling this, so registration has to come first. Each
	/// name maps to the builder that EngineHost runs when that scene loads.
	/// </summary>
	public static void Register()
	{
		EngineHost.RegisterScene("Loader", Loader);
		EngineHost.RegisterScene("Main", MainScene);
	}

	// A root is made inactive and, unless it stays so, woken by Wake in the order made.
	static GameObject Obj(string name, Transform parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent == null)
		{
			// A root starts inactive, so no Awake runs while its children and fields are still
			// being wired. With active false it is never added to roots, so Wake leaves it
			// inactive.
			go.SetActive(false);
			if (active)
				roots.Add(go);
		}
		else
		{
			// A child takes its own active flag, but it only runs once its root is woken. Passing
			// active false therefore keeps it hidden after Wake, as with the hidden windows,
			// overlays and tutorial panels.
			go.transform.parent = parent;
			go.SetActive(active);
		}
		return go;
	}

	/// <summary>
	/// Creates the object through Obj, so the same root and active rules apply, then adds T. While
	/// the object's root is inactive, the component's Awake waits for Wake.
	/// </summary>
	static T Make<T>(string name, Transform parent = null, bool active = true) where T : Component
	{
		return Obj(name, parent, active).AddComponent<T>();
	}

	/// <summary>
	/// Adds a further component to an object that already exists. No new object or root is made.
	/// </summary>
	static T Add<T>(Component c) where T : Component
	{
		return c.gameObject.AddComponent<T>();
	}

	/// <summary>
	/// A TextMeshPro on its own child object. Game.Screen lists only non-empty texts, so an object
	/// built with the default empty text stays out of that listing until some code sets it.
	/// </summary>
	static TextMeshPro Text(string name, Transform parent, string text = "", bool active = true)
	{
		TextMeshPro t = Make<TextMeshPro>(name, parent, active);
		t.text = text;
		return t;
	}

	/// <summary>
	/// An empty marker placed at (x, y) in its parent's space and used as a target or container
	/// position. For example, ScoreTarget sits at (-2.5, 7) inside the gameplay window's part.
	/// </summary>
	static Transform Point(string name, Transform parent, float x, float y)
	{
		Transform t = Obj(name, parent).transform;
		t.localPosition = new Vector3(x, y, 0);
		return t;
	}

	/// <summary>
	/// Reads a file from the Data folder beside the running program and names the asset after the
	/// file without its extension, so "locale_en.txt" becomes "locale_en". If the file is missing,
	/// File.ReadAllText throws and the scene build stops there.
	/// </summary>
	static TextAsset Asset(string file)
	{
		return new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", file))) { name = Path.GetFileNameWithoutExtension(file) };
	}

	/// <summary>
	/// Activates the collected roots in creation order, so their Awake calls run in that same
	/// order. Clearing the list afterwards means the next scene build starts with no roots.
	/// </summary>
	static void Wake()
	{
		foreach (GameObject go in roots)
			go.SetActive(true);
		roots.Clear();
	}

	// A window object named after its class, with its hidden part "Window" off to the right.
	static T Window<T>(out Transform w, bool shown = false) where T : PGWindow
	{
		// The window object itself is a root that Wake activates; shown only decides whether its
		// part starts active. Hidden parts start at x 12, the same place
		// PGSceneManager.OutroWindow slides them to, so IntroWindow's move to 0 brings them in
		// from there.
		T win = Make<T>(typeof(T).Name);
		w = Obj("Window", win.transform, shown).transform;
		if (!shown)
			w.localPosition = new Vector3(12, 0, 0);
		// Registered under the class name. Game.Screen lists this name while the part is active in
		// the hierarchy. A second window of the same class would replace the entry.
		Windows[typeof(T).Name] = w.gameObject;
		return win;
	}

	/// <summary>
	/// Adds a BoxCollider to the component's own object and returns it, so a window can keep it in
	/// its col field.
	/// </summary>
	static Collider Col(Component c)
	{
		return Add<BoxCollider>(c);
	}

	/// <summary>
	/// The loader scene is a single root, PGDBUpdater, which carries its fade, background, hidden
	/// progress bar and "Loading..." text. The fade is a fade-out lasting 0.5 s after a 0.8 s
	/// delay.
	/// </summary>
	static void Loader()
	{
		GameObject go = Obj("PGDBUpdater");
		go.AddComponent<PGDontDestroyOnLoad>();
		PGMultiAlphaTween fade = go.AddComponent<PGMultiAlphaTween>();
		fade.TweenType = eTweenType.FadeOut;
		fade.Second = 0.5f;
		fade.Delay = 0.8f;
		PGDBUpdater up = go.AddComponent<PGDBUpdater>();
		up.multiAlpha = fade;
		up.sBG = Make<tk2dSprite>("BG", go.transform);
		up.pbar = Make<tk2dUIProgressBar>("ProgressBar", go.transform, false);
		up.tmProgress = Text("LoadingText", go.transform, "Loading...");
		// There is only one root here, so waking it runs the updater's Awake with all four of its
		// fields already set.
		Wake();
	}

	static void MainScene()
	{
		// Clears window entries from an earlier build, so Game.Screen lists only this build's
		// windows.
		Windows.Clear();
		// Managers, in the order their Awake and Start must run.
		Make<PGTaskManager>("PGTaskManager");
		Make<PGSettings>("PGSettings");
		Make<PGTimer>("PGTimer");
		// The main camera; PGPostRenderCaller beside it hears when a frame is drawn.
		GameObject cam = Obj("Main Camera");
		// The MainCamera tag is what Unity's Camera.main looks for.
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<PGPostRenderCaller>();
		// PGVars is made early, but every object that fills its fields below is assigned before
		// Wake, so its Awake and every later one find those fields set.
		PGVars v = Make<PGVars>("PGVars");
		Make<PGSceneManager>("PGSceneManager");
		PGLocalization loc = Make<PGLocalization>("PGLocalization");
		// Both locale files are read now, before Wake, so PGLocalization has them when it wakes.
		loc.Locale_English = Asset("locale_en.txt");
		loc.Locale_Turkish = Asset("locale_tr.txt");
		PGAudioManager audio = Make<PGAudioManager>("PGAudioManager");
		// Five AudioSources share the audio manager's object. PGSceneManager plays the four effect
		// sources through PlayFX, and the settings' music bar writes BGMusic_AS's volume.
		v.SuccessAS = Add<AudioSource>(audio);
		v.WrongAS = Add<AudioSource>(audio);
		v.AAAA_AS = Add<AudioSource>(audio);
		v.DailySolved_AS = Add<AudioSource>(audio);
		v.BGMusic_AS = Add<AudioSource>(audio);
		// The effects' clips (a second each), so a played effect reads as playing.
		foreach (AudioSource fx in new[] { v.SuccessAS, v.WrongAS, v.AAAA_AS, v.DailySolved_AS })
			fx.clip = new AudioClip();
		Make<PGUserProgress>("PGUserProgress");
		Make<PGSession>("PGSession");
		// Level and daily files for both languages. PGSceneManager.StartDailyPuzzle then picks a
		// puzzle by PGSettings.GameLanguage.
		PGLevelDB db = Make<PGLevelDB>("PGLevelDB");
		db.ENDB = Asset("levels_en.json");
		db.TRDB = Asset("levels_tr.json");
		db.DailyEN = Asset("daily_en.txt");
		db.DailyTR = Asset("daily_tr.txt");
		Make<PGBoard>("PGBoard");
		PGSolverManager solver = Make<PGSolverManager>("PGSolverManager");
		Make<PGStatManager>("PGStatManager");
		Make<PGEventManager>("PGEventManager");
		Make<PGFBManager>("PGFBManager").AppLinkUrl = "https://wordgame.example";
		Make<PGAvatarLoad>("PGAvatarLoad");
		Make<PWS>("PWS");
		PolyAnalytics pa = Make<PolyAnalytics>("PolyAnalytics");
		pa.AppID_Android = pa.AppID_IOS = "800";
		pa.AppVer_Android = pa.AppVer_IOS = 120;
		// Kept in a local so its pages can be wired near the end, after v.BriroTecButton exists.
		BriroTecFramework promo = Make<BriroTecFramework>("BriroTecFramework");
		Make<PGNotificationManager>("PGNotificationManager");

		// The overlays, loading parts, tutorial panels and message box overlay under these
		// managers are children built with active false, so Wake leaves them hidden.
		PGWindowManager wm = Make<PGWindowManager>("PGWindowManager");
		wm.Overlay = Make<tk2dSprite>("Overlay", wm.transform, false);
		PGOverlayManager om = Make<PGOverlayManager>("PGOverlayManager");
		om.OverlayParent = Obj("OverlayParent", om.transform, false);
		om.LoadingSprite = Obj("Loading", om.OverlayParent.transform);
		om.tmStatus = Text("tmStatus", om.OverlayParent.transform);
		om.ContinueButton = Obj("ContinueButton", om.OverlayParent.transform);
		PGOverlay ov = Make<PGOverlay>("PGOverlay");
		ov.OverlayGO = Obj("Overlay", ov.transform, false);
		ov.ADOverlayGO = Obj("ADOverlay", ov.transform, false);
		PGToastNotification toast = Make<PGToastNotification>("PGToastNotification");
		toast.NotPanel = Obj("NotPanel", toast.transform, false).transform;
		toast.NotPanel.localPosition = new Vector3(0, 1.5f, 0);
		toast.tmText = Text("tmText", toast.NotPanel);
		PGTutorialManager tut = Make<PGTutorialManager>("PGTutorialManager");
		tut.tutorialMain = Obj("Tutorial", tut.transform, false);
		tut.tut1 = Obj("Tut1", tut.tutorialMain.transform, false);
		tut.tut2 = Obj("Tut2", tut.tutorialMain.transform, false);
		PGMessageBoxManager mbm = Make<PGMessageBoxManager>("PGMessageBoxManager");
		mbm.Overlay = Make<tk2dSprite>("Overlay", mbm.transform, false);

		// PGVars' settings.
		v._hintcost = 20;
		// Five entries, matching the five DailyPuzzleDayItems and PGSceneManager's five-day count.
		v.DailyPuzzleRewards = new[] { 20, 40, 60, 80, 100 };
		v.NormalBGColor = Color.white;
		v.selectedBGColor = new Color(1f, 0.6f, 0f);
		v.NormalTextColor = Color.black;
		v.selectedTextColor = Color.white;
		v.WindowAnimIntroCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
		v.sDefaultSprite = new Sprite { name = "DefaultAvatar" };
		v.LetterFallDownCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);

		// Main menu, with the daily puzzle icon and the cross-promotion button.
		Transform w;
		// The only window built with shown true, so its part is active after Wake.
		// PGSceneManager.Start also opens it.
		PGWindow_MainMenu menu = Window<PGWindow_MainMenu>(out w, true);
		menu.Window = w.gameObject;
		menu.tmProgress = Text("tmProgress", w);
		v.tmMainScreenScore = Text("tmMainScreenScore", w, "0");
		v.goHourlyRewardParent = Obj("HourlyReward", w);
		v.tmHourlyRewardText = Text("tmHourlyRewardText", v.goHourlyRewardParent.transform);
		v.LeaderBoardIcon = Obj("LeaderBoardIcon", w);
		v.dailyIconDisabler = Obj("DailyIconDisabler", w, false);
		PGDailyPuzzleIconController icon = Make<PGDailyPuzzleIconController>("PGDailyPuzzleIconController", w);
		icon.tmDay = Text("tmDay", icon.transform);
		icon.tmDayName = Text("tmDayName", icon.transform);
		// Starts hidden. Near the end of this method it gets the tk2dUIItem that makes it the
		// promotion list button.
		v.BriroTecButton = Obj("BriroTecButton", w, false);
		Avatar(w);

		// Gameplay: the board, the words, the selection, level details, score, coins, timer, hint.
		PGWindow_GamePlay play = Window<PGWindow_GamePlay>(out w);
		play.Window = w.gameObject;
		// Game.Screen skips the texts under this object and prints the grid from PGBoard instead.
		v.BoardContainer = Obj("Board", w).transform;
		solver.tmWords = Text("tmWords", w);
		v.SelectedLettersBG = Make<tk2dSlicedSprite>("SelectedLettersBG", w, false);
		v.tmSelectedLetters = Text("tmSelectedLetters", v.SelectedLettersBG.transform);
		v.trLevelDetails = Obj("LevelDetails", w);
		v.tmGamePlay_Language = Text("tmGamePlay_Language", v.trLevelDetails.transform);
		v.tmGamePlay_Level = Text("tmGamePlay_Level", v.trLevelDetails.transform);
		v.tmGamePlay_SolvedCount = Text("tmGamePlay_SolvedCount", v.trLevelDetails.transform);
		v.goFBAskFriends = Obj("FBAskFriends", w);
		v.tmGamePlayScore = Text("tmGamePlayScore", w, "0");
		// The coin count stands in a top bar over every window.
		v.tmGamePlay_CoinCount = Text("tmGamePlay_CoinCount", Obj("TopBar").transform, "0");
		v.tmGameTimer = Text("tmGameTimer", w, "", false);
		// The hint button needs a collider to receive taps. ShowHintAnim under it is the object
		// PGSceneManager's hint tutorial switches on and off and reads back as isHintIconShowed.
		v.HintUi = Make<tk2dUIItem>("HintButton", w);
		Col(v.HintUi);
		v.ShowHintAnim = Obj("ShowHintAnim", v.HintUi.transform, false);
		v.trScoreTextParent = Obj("Effects", w).transform;
		// Two markers at height 7 in the gameplay window, left for score and right for coins, kept
		// in PGVars.
		v.trScoreTextTarget = Point("ScoreTarget", w, -2.5f, 7f);
		v.trEarnCoinTextTarget = Point("CoinTarget", w, 2.5f, 7f);

		// Daily puzzle: answer slots and the offered letters.
		PGWindow_GamePlayDaily daily = Window<PGWindow_GamePlayDaily>(out w);
		daily.Window = w.gameObject;
		// Slots sit at y 2 and the offered letters at y -1. StartDailyPuzzle lays out its copies
		// under these two, and Game.Screen prints the answer only while Slots is active in the
		// hierarchy.
		v.trDailyContainer = Point("Slots", w, 0, 2);
		v.trDailyContainerB = Point("Letters", w, 0, -1);
		v.tmDaily_GamePlay_CoinCount = Text("tmDaily_GamePlay_CoinCount", w);

		PGWindow_Settings set = Window<PGWindow_Settings>(out w);
		set.Window = w.gameObject;
		set.goLanguage = Obj("Language", w);
		set.tmGameLang = Text("tmGameLang", set.goLanguage.transform);
		set.tmUILang = Text("tmUILang", set.goLanguage.transform);
		set.sSoundFX = Text("sSoundFX", w);
		set.sFacebook = Text("sFacebook", w);
		set.tmRemoteNot = Text("tmRemoteNot", w);
		set.tmDailyNot = Text("tmDailyNot", w);
		set.bgMusic = Make<tk2dUIScrollbar>("BGMusic", w);
		set.soundFX = Make<tk2dUIScrollbar>("SoundFX", w);
		set.AudioContainer = Obj("Audio", w).transform;
		// The effects slider sits under the settings' audio container. Its icon text starts as the
		// half icon, the same string as HalfIcon.
		v.SFXSlider = Make<PGSettingsSlider>("SFXSlider", set.AudioContainer);
		v.SFXSlider.ChangeIcon = true;
		v.SFXSlider.tmIcon = Text("tmIcon", v.SFXSlider.transform, "\U0001F509");
		v.SFXSlider.OffIcon = "\U0001F507";
		v.SFXSlider.HalfIcon = "\U0001F509";
		v.SFXSlider.OnIcon = "\U0001F50A";
		// The effects bar tells the slider its value; the music bar sets the music's volume.
		set.soundFX.sendMessageTarget = v.SFXSlider.gameObject;
		set.soundFX.SendMessageOnScrollMethodName = "OnScrollbarChange";
		set.bgMusic.OnScroll += bar => v.BGMusic_AS.volume = bar.Value;

		PGWindow_Profile prof = Window<PGWindow_Profile>(out w);
		prof.Window = w.gameObject;
		prof.tmScore = Text("tmScore", w);
		prof.tmTotalScore = Text("tmTotalScore", w);
		prof.tmHintUsed = Text("tmHintUsed", w);
		prof.tmPlayed = Text("tmPlayed", w);
		prof.GOTapToChange = Obj("TapToChange", w);
		prof.PhotoSelectContainer = Obj("PhotoSelect", w, false);
		prof.TLeft = Point("TLeft", w, -2.5f, 4);
		prof.BRight = Point("BRight", w, 2.5f, -4);
		prof.goClose = Obj("Close", w);
		prof.goShare = Obj("Share", w);
		prof.goBeyazBG = Obj("WhiteBG", w);
		prof.SSFlash = Make<tk2dSprite>("SSFlash", w, false);
		Avatar(w);
		// At this point w is the profile window's part, while the settings title goes under
		// set.Window, built earlier. These two helpers are the whole list PGLocalization is given.
		loc.localeHelpers = new[] { Label("tmSettingsTitle", set.Window.transform, "SETTINGS"), Label("tmProfileTitle", w, "PROFILE") };

		PGWindow_Leaderboard lb = Window<PGWindow_Leaderboard>(out w);
		lb.Window = w.gameObject;
		lb.goFriends = Obj("Friends", w);
		// Each tab object carries its own scroll area and a Content child. Global starts hidden
		// and Friends starts shown.
		lb.FriendScroll = Add<tk2dUIScrollableArea>(lb.goFriends.transform);
		lb.FriendContentParent = Obj("Content", lb.goFriends.transform).transform;
		lb.goGlobal = Obj("Global", w, false);
		lb.GlobalScroll = Add<tk2dUIScrollableArea>(lb.goGlobal.transform);
		lb.GlobalContentParent = Obj("Content", lb.goGlobal.transform).transform;
		lb.FBConnect = Obj("FBConnect", w);
		lb.Loading = Obj("Loading", w);
		PGLeaderboardTabController tabs = Make<PGLeaderboardTabController>("PGLeaderboardTabController", w);
		tabs.sFriend = Make<tk2dSprite>("FriendTab", tabs.transform);
		tabs.tmFriend = Text("tmFriend", tabs.sFriend.transform, "Friends");
		tabs.sGlobal = Make<tk2dSprite>("GlobalTab", tabs.transform);
		tabs.tmGlobal = Text("tmGlobal", tabs.sGlobal.transform, "Global");
		tabs.SelectedTextColor = Color.white;
		tabs.NormalTextColor = new Color(0.5f, 0.5f, 0.5f);

		PGWindow_DailyPuzzle dp = Window<PGWindow_DailyPuzzle>(out w);
		dp.Window = w.gameObject;
		dp.col = Col(dp);
		dp.Container = Obj("Days", w);
		// Five day items, Day1 to Day5. Each has three texts and only Future starts active;
		// DailyPuzzleDayItem's setters then switch on exactly one of them.
		dp.DayItems = new DailyPuzzleDayItem[5];
		for (int i = 0; i < 5; i++)
		{
			DailyPuzzleDayItem d = dp.DayItems[i] = Make<DailyPuzzleDayItem>("Day" + (i + 1), dp.Container.transform);
			d.goPast = Text("Past", d.transform, "past", false).gameObject;
			d.goCurrent = Text("Current", d.transform, "current", false).gameObject;
			d.goFuture = Text("Future", d.transform, "future").gameObject;
		}
		dp.TodaySolved = Text("TodaySolved", w, "Today solved", false).gameObject;
		dp.btnPlay = Text("Play", w, "Play").gameObject;

		PGWindow_DailyPuzzleCompleted dpc = Window<PGWindow_DailyPuzzleCompleted>(out w);
		dpc.Window = w.gameObject;
		dpc.col = Col(dpc);
		dpc.dayItem = Make<DailyPuzzleCompletedItem>("Day", w);
		dpc.trCoinTarget = Point("CoinTarget", w, 2.5f, 4f);
		dpc.DummyCoinPos = Point("DummyCoin", w, 0, 0);
		dpc.OKButton = Obj("OKButton", w, false);
		v.tmDaily_Completed_CoinCount = Text("tmDaily_Completed_CoinCount", w);

		PGWindow_StageCompleted sc = Window<PGWindow_StageCompleted>(out w);
		sc.Window = w.gameObject;
		sc.col = Col(sc);

		PGWindow_GameCompleted gc = Window<PGWindow_GameCompleted>(out w);
		// The standard and Android window fields both point to the one part.
		gc.Window = gc.WindowAndroid = w.gameObject;
		gc.col = Col(gc);

		PGWindow_GetMoreHints gm = Window<PGWindow_GetMoreHints>(out w);
		gm.window = w.gameObject;
		gm._ginvFriends = Obj("InviteFriendsDone", w, false);
		gm._gLikeUS = Obj("LikeUsDone", w, false);
		gm._gShareFB = Obj("ShareFBDone", w, false);
		gm._gInstNokta = Obj("InstagramDot", w, false);
		v.tmGetFree_CoinCount = Text("tmGetFree_CoinCount", w);

		PGWindow_Shop shop = Window<PGWindow_Shop>(out w);
		shop.Window = w.gameObject;
		// The WebGL window hangs off the shop object rather than off its hidden part, and starts
		// inactive.
		shop.Window_WEBGL = Obj("WindowWebGL", shop.transform, false);
		shop.goWatchClip = Obj("WatchClip", w);
		shop.trCoinAmount = Point("CoinAmount", w, 0, 3);
		v.tmShop_CoinCount = Text("tmShop_CoinCount", w);

		// These two windows need only their part wired. Mosaica also gets a collider.
		Window<PGWindow_WPPremium>(out w).Window = w.gameObject;
		PGWindow_Mosaica mo = Window<PGWindow_Mosaica>(out w);
		mo.Window = w.gameObject;
		mo.col = Col(mo);
		Window<PGWindow_FBConnectReminder>(out w).Window = w.gameObject;

		// Cross-promotion pages (BriroTec): shown over everything when asked.
		promo.PolyAppParent = Obj("PolyApps", promo.transform, false);
		promo.AppPage = Obj("AppPage", promo.PolyAppParent.transform, false);
		promo.AppPageContent = Obj("Content", promo.AppPage.transform).transform;
		promo.txDidYouTry = Text("txDidYouTry", promo.AppPage.transform);
		promo.AppList = Obj("AppList", promo.PolyAppParent.transform, false);
		promo.AppListScroll = Add<tk2dUIScrollableArea>(promo.AppList.transform);
		promo.AppListContent = Obj("Content", promo.AppList.transform).transform;
		// The promotion's list button is the main menu's BriroTecButton, built hidden earlier.
		promo.AppListButton = v.BriroTecButton;
		// The list button (shown once the images are in) opens the list.
		tk2dUIItem listButton = v.BriroTecButton.AddComponent<tk2dUIItem>();
		// A tap sends ShowAppList to the promotion object.
		listButton.sendMessageTarget = promo.gameObject;
		listButton.SendMessageOnClickMethodName = "ShowAppList";

		// Prefabs are built last. Wake then activates every collected root in the order made:
		// managers and camera first, then the windows, with TopBar among them. The Prefabs holder
		// is not among them.
		Prefabs(v, mbm);
		Wake();
	}

	// A fixed title, translated by PGLocalization through its helper.
	static PGTMProLocaleHelper Label(string name, Transform parent, string key)
	{
		PGTMProLocaleHelper h = Make<PGTMProLocaleHelper>(name, parent);
		h.tmText = Add<TextMeshPro>(h);
		h.LocaleKey = key;
		return h;
	}

	// The player's picture, swapped by PGSettings' avatar events.
	static void Avatar(Transform parent)
	{
		// Each avatar sits on its own PlayerAvatar object with a Container child. Two are made,
		// one in the main menu and one in the profile.
		PGLoadPlayerPicture pic = Obj("PlayerAvatar", parent).AddComponent<PGLoadPlayerPicture>();
		pic.AvatarContainer = Obj("Container", pic.transform).transform;
		pic.LoadOnEnable = true;
	}

	// Prefabs sit under an inactive holder: never woken themselves, their copies are.
	static void Prefabs(PGVars v, PGMessageBoxManager mbm)
	{
		// Made with no parent and active false, so the holder never joins roots. Its children are
		// active themselves, so a copy placed under an active parent is active at once.
		Transform pf = Obj("Prefabs", null, false).transform;
		v.pfCell = Make<PGCell>("Cell", pf).gameObject;
		// Five letter prefabs for the 2x2 to 6x6 boards, stored at index n - 2, so Letter4x4 is
		// pfLetters[2].
		v.pfLetters = new GameObject[5];
		for (int n = 2; n <= 6; n++)
		{
			PGLetter l = Make<PGLetter>("Letter" + n + "x" + n, pf);
			l.sprite = Add<tk2dSprite>(l);
			Add<Animation>(l);
			Col(l);
			l.tmText = Text("tmText", l.transform);
			l.transform.localScale = Vector3.one * 0.5f;
			v.pfLetters[n - 2] = l.gameObject;
		}
		PGSolvedLetter sl = Make<PGSolvedLetter>("SolvedLetter", pf);
		sl.tmText = Text("tmText", sl.transform);
		v.pfLetter = sl.gameObject;
		v.pfWordParticle = Particle("WordParticle", pf);
		v.pfSolvedParticle = Particle("SolvedParticle", pf);

		PGScoreText st = Make<PGScoreText>("ScoreText", pf);
		st.tmText = Text("tmText", st.transform);
		st.tmBonusText = Text("tmBonusText", st.transform);
		st.tmPointText = Text("tmPointText", st.transform);
		v.pfScoreText = st.gameObject;
		PGEarnCoinText ct = Make<PGEarnCoinText>("CoinText", pf);
		ct.tmText = Text("tmText", ct.transform);
		v.pfCoinEarnText = ct.gameObject;
		PGAlreadyCompleted ac = Make<PGAlreadyCompleted>("AlreadyCompleted", pf);
		ac.tmText = Text("tmText", ac.transform);
		v.pfAlreadyCompleted = ac.gameObject;

		v.pfDailyLetter = Make<PGDailyLetter>("DailySlot", pf).gameObject;
		v.pfDailyLetterCell = Obj("DailyCell", pf);
		PGDailyLetterB lb = Make<PGDailyLetterB>("DailyLetter", pf);
		lb.tmLetter = Add<TextMeshPro>(lb);
		Col(lb);
		v.pfDailyLetterB = lb.gameObject;

		PGFBUserItem row = Make<PGFBUserItem>("LeaderboardRow", pf);
		Add<MeshRenderer>(row);
		row.AvatarParent = Obj("Avatar", row.transform).transform;
		// The row's name uses a TextMesh with PGTextMesh instead of TextMeshPro. Game.Screen reads
		// TextMesh text as well.
		row.tmName = Make<TextMesh>("tmName", row.transform).gameObject.AddComponent<PGTextMesh>();
		row.tmOrder = Text("tmOrder", row.transform);
		row.tmScore = Text("tmScore", row.transform);
		row.tmProgress = Text("tmProgress", row.transform);
		v.pfLeaderboardItem = row.gameObject;
		v.pfTac = Obj("Crown", pf);

		PGMessageBox mb = Make<PGMessageBox>("PGMessageBox", pf);
		// The message box starts at x 12, like the hidden windows.
		mb.transform.localPosition = new Vector3(12, 0, 0);
		mb.tmTitle = Text("tmTitle", mb.transform);
		mb.tmBody = Text("tmBody", mb.transform);
		mb.goOKButton = Obj("OKButton", mb.transform);
		mb.tmOKButton = Text("tmOKButton", mb.goOKButton.transform);
		mb.goCancelButton = Obj("CancelButton", mb.transform);
		mb.tmCancelButton = Text("tmCancelButton", mb.goCancelButton.transform);
		mb.goCloseButton = Obj("CloseButton", mb.transform);
		mbm.pfMessageBox = mb.gameObject;
	}

	static GameObject Particle(string name, Transform parent)
	{
		// Each particle prefab is set to destroy itself by time, one second after it starts.
		PGGenericDestroy d = Make<PGGenericDestroy>(name, parent);
		d.Self = true;
		d.DestroyByTime = true;
		d.TimeSecond = 1f;
		return d.gameObject;
	}
}
