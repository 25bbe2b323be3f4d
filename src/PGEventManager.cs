/*
 * Connects game-wide static events to their in-scene reactions. PGEvents holds one static event
 * per occurrence, plus a Fire method that invokes it only when it has subscribers. PGEventManager
 * subscribes its handlers in Awake and removes the same set in OnDestroy. The handlers then drive
 * singletons such as PGBoard, PGSession, PGTimer and PGSceneManager, and the order of those calls
 * decides when the timer starts, how long the tutorial delays play and when an ad may show.
 */
using UnityEngine;

public class PGEventManager : MonoBehaviour {
	/// <summary>
	/// The events are static and outlive this object, so unsubscribing stops them from calling
	/// handlers on a destroyed component.
	/// </summary>
	void OnDestroy(){
		UnregisterEvent ();
	}

	void UnregisterEvent(){
		PGEvents.OnScoreChange -= PGEvents_OnScoreChange;
		PGEvents.OnLevelChanged -= PGEvents_OnLevelChanged;
		PGEvents.OnLevelSolved -= PGEvents_OnLevelSolved;
		PGEvents.OnLevelStarted -= PGEvents_OnLevelStarted;
		PGEvents.OnCoinCountChanged -= PGEvents_OnCoinCountChanged;
		PGEvents.OnAdsRemoved -= PGEvents_OnAdsRemoved;
		PGEvents.OnHintUsed -= PGEvents_OnHintUsed;
		PGEvents.OnTimeUpdateSuccess -= PGEvents_OnTimeUpdateSuccess;
		PGEvents.OnDataStoreLoaded -= PGEvents_OnDataStoreLoaded;
		PGEvents.OnLevelDataLoaded -= PGEvents_OnLevelDataLoaded;
		PGEvents.OnStageCompleted -= PGEvents_OnStageCompleted;
		PGEvents.OnFBLoginCompleted -= PGEvents_OnFBLoginCompleted;
		PGEvents.OnFBUserInfoFetched -= PGEvents_OnFBUserInfoFetched;
		PGEvents.OnFBLogout -= PGEvents_OnFBLogout;
	}


	// Use this for initialization
	void Awake () {
		PGEvents.OnScoreChange += PGEvents_OnScoreChange;
		PGEvents.OnLevelChanged += PGEvents_OnLevelChanged;
		PGEvents.OnLevelSolved += PGEvents_OnLevelSolved;
		PGEvents.OnLevelStarted += PGEvents_OnLevelStarted;
		PGEvents.OnCoinCountChanged += PGEvents_OnCoinCountChanged;
		PGEvents.OnAdsRemoved += PGEvents_OnAdsRemoved;
		PGEvents.OnHintUsed += PGEvents_OnHintUsed;
		PGEvents.OnTimeUpdateSuccess += PGEvents_OnTimeUpdateSuccess;
		PGEvents.OnDataStoreLoaded += PGEvents_OnDataStoreLoaded;
		PGEvents.OnLevelDataLoaded += PGEvents_OnLevelDataLoaded;
		PGEvents.OnStageCompleted += PGEvents_OnStageCompleted;
		PGEvents.OnFBLoginCompleted += PGEvents_OnFBLoginCompleted;
		PGEvents.OnFBUserInfoFetched += PGEvents_OnFBUserInfoFetched;
		PGEvents.OnFBLogout += PGEvents_OnFBLogout;
	}

	/// <summary>
	/// On logout, the settings window's Facebook label switches back to the localized LOGIN text
	/// and the default avatar is loaded.
	/// </summary>
	void PGEvents_OnFBLogout(){
		PGWindow_Settings.inst.sFacebook.text = PGLocalization.inst.GetString ("LOGIN");
		PGSettings.inst.FireLoadDefaultAvatar ();
	}

	void PGEvents_OnFBUserInfoFetched(){
	}
	void PGEvents_OnFBLoginCompleted(){
		Debug.Log ("PGEvents_OnFBLoginCompleted");
		// FBUserID is set first because the avatar load and the OneSignal tag below both read it
		// from settings.
		PGSettings.inst.FBUserID  = Facebook.Unity.AccessToken.CurrentAccessToken.UserId;
		PGSettings.inst.LoadPlayerAvatar ();
		PGSceneManager.inst.LoadGamePWS ();
		OneSignal.SendTag ("FBID", PGSettings.inst.FBUserID);
	}

	void PGEvents_OnStageCompleted(){
		// Only packs with AktifPackID above 2 open the stage completed window; for example,
		// finishing a stage in pack 2 shows nothing.
		if(PGSession.inst.AktifPackID >2)
			PGWindow_StageCompleted.inst.Open ();
	}
	void PGEvents_OnDataStoreLoaded(){
		_D.Log ("DB Loaded....", false);
	}
	void PGEvents_OnLevelDataLoaded(){
		PGLevelDB.inst.Load ();
		PGWindow_MainMenu.inst.UpdateProgress ();
	}
	void PGEvents_OnTimeUpdateSuccess(){
		PGSceneManager.inst.UnlockDaily ();
	}

	void PGEvents_OnHintUsed(){
		HintPos hint = PGSession.inst.GetNextHintPos ();	
		// When GetNextHintPos returns -1 for both word and letter, this handler ends the level:
		// the board falls through FallDownByHint, and the completed screen shows 0.8 s later. Any
		// other position is left alone here.
		if (hint.word == -1 && hint.letter == -1) {
				PGBoard.inst.FallDownByHint ();
				PGBoard.inst.TimedMethod (0.8f, () => {
				PGBoard.inst.ShowLevelCompleted (0f);
			});
		} 
	}

	void PGEvents_OnAdsRemoved(){
		PolyPlatform.inst.RemoveAdMobBanner ();
	}

	void PGEvents_OnCoinCountChanged(int coin,bool PWSUpdate){
		// Counts the game play coin label up to the new total over 0.5 s, starting from the number
		// it currently shows, which is parsed from its text. Convert.ToInt32 throws if that text
		// is not a whole number.
		PGTextMeshProCounter.PGCountIt (PGVars.inst.tmGamePlay_CoinCount,coin,0.5f,0f,null,System.Convert.ToInt32(PGVars.inst.tmGamePlay_CoinCount.text));
		_D.Log ("Coin Count Changed:" + coin, false);
	}

	void PGEvents_OnLevelStarted(int p , int l){
		// Re-enables the hint collider, which OnLevelSolved disables.
		PGVars.inst.HintUi.GetComponent<Collider> ().enabled = true;
		PGSceneManager.inst.RateApp (p, l);
		// Timer seconds come from the saved LastGameTimer. A missing value or one of -1 or lower
		// uses the pack's default, 0 or 1 becomes 0, and anything larger is kept; for example, 45
		// stays 45.
		int timerSec = PlayerPrefs.GetInt ("LastGameTimer", -1);
		if (timerSec <= -1) {
			timerSec = PGSession.inst.GetAktifPackGameTimer ();
		} else if(timerSec<=1) {
			timerSec = 0;
		}
		// In pack 2, level 1, with the Tutorial flag still 0, the tutorial shows and play and the
		// timer start 5 s later; every other case starts at once. A level solved before never
		// starts the timer.
		if (p == 2 && l == 1) {
			int tutorialShown = PGSceneManager.inst.DataStorage.GetInt ("Tutorial", 0);
			if (tutorialShown == 0) {
				PGTutorialManager.inst.ShowTutorial ();
				PGBoard.inst.TimedMethod (5f, () => {
					PGSession.inst.GameMode = eGameModes.Started;
					if(!PGSession.inst.isSolvedBefore)
						PGTimer.inst.StartTimer (timerSec);
				});
			} else {
				PGSession.inst.GameMode = eGameModes.Started;
				if(!PGSession.inst.isSolvedBefore)
				PGTimer.inst.StartTimer (timerSec);
			}
		} else {
			PGSession.inst.GameMode = eGameModes.Started;
			if(!PGSession.inst.isSolvedBefore)
			PGTimer.inst.StartTimer (timerSec);
		}

		// Used hints are redrawn after 0.1 s and the score is reported after 0.5 s, each through
		// PGBoard's TimedMethod.
		PGBoard.inst.TimedMethod (0.1f, () => {
			PGSolverManager.inst.ShowUsedHints ();
		});

		if (PGSceneManager.inst.isHintIconShowed) {
			PGSceneManager.inst.HideShowHintTut ();	
		}

		PGBoard.inst.TimedMethod (0.5f,()=>{
		string leaderBoardId = PGSceneManager.inst.GetLeaderBoardID();
		PolyPlatform.inst.ReportScoreWithID(leaderBoardId,(long)PGUserProgress.inst.Score.Value);
		PGSceneManager.inst.AchievementScoreController(PGUserProgress.inst.Score.Value);
		});
	}

	/// <summary>
	/// Freezes the finished level: clears the last game's hints, disables the hint collider,
	/// returns to Idle and stops the timer. It then checks achievements and, for non-premium
	/// boards, passes control to the full screen ad controller.
	/// </summary>
	void PGEvents_OnLevelSolved(int p , int l){
		PGSession.inst.RemoveLastGameHints ();
		PGSession.inst.isLevelReseted = false;
		PGVars.inst.HintUi.GetComponent<Collider> ().enabled = false;
		PGSession.inst.GameMode = eGameModes.Idle;
		PGTimer.inst.StopTimer ();
		PGSceneManager.inst.AchievementController (p, l);
		if (PGSceneManager.inst.isHintIconShowed) {
			PGSceneManager.inst.HideShowHintTut ();	
		}
		if(!PGBoard.inst.isPremium)
		PolyPlatform.inst.FullScreenAdController (p, l);
	}

	void PGEvents_OnLevelChanged(int p , int l){
		PGSceneManager.inst.UpdateLevelDetailText ();
	}
	void PGEvents_OnScoreChange(ulong score){
		// The same score text goes to both the main screen label and the game play label.
		PGVars.inst.tmMainScreenScore.text = score.ToString ();
		PGVars.inst.tmGamePlayScore.text = score.ToString ();
	}


}

/// <summary>
/// Each Fire method checks for null first, because raising an event with no subscribers would throw
/// a NullReferenceException.
/// </summary>
public static class PGEvents{
	public static event System.Action<ulong> OnScoreChange;
	public static void FireOnScoreChange(ulong score){
		if(OnScoreChange!=null)
			OnScoreChange (score);
	}

	public static event System.Action OnAdsRemoved;
	public static void FireAdsRemoved(){
		if(OnAdsRemoved!=null)
			OnAdsRemoved ();
	}

	public static event System.Action<int,int> OnLevelChanged;
	public static void FireOnLevelChanged(int p,int l){
		if(OnLevelChanged!=null)
			OnLevelChanged (p,l);
	}

	public static event System.Action<int,int> OnLevelStarted;
	public static void FireOnLevelStarted(int p , int l){
		if (OnLevelStarted != null)
			OnLevelStarted (p,l);
	}

	public static event System.Action<int,int> OnLevelSolved;
	public static void FireOnLevelSolved(int p , int l){
		if (OnLevelSolved != null)
			OnLevelSolved (p,l);
	}

	public static event System.Action<int,bool> OnCoinCountChanged;
	/// <summary>
	/// pwsUpdate defaults to true; PGEventManager's handler receives it but does not read it.
	/// </summary>
	public static void FireOnCoinCountChanged(int coin,bool pwsUpdate = true){
		if (OnCoinCountChanged != null)
			OnCoinCountChanged (coin,pwsUpdate);
	}
	public static event System.Action<int,int> OnLevelProgressChanged;
	public static void FireOnLevelProgressChanged(int PackID, int LevelID){
		if (OnLevelProgressChanged != null)
			OnLevelProgressChanged(PackID,LevelID);
	}

	public static event System.Action OnHintUsed;
	public static void FireOnHintUsed(){
		if (OnHintUsed != null)
			OnHintUsed ();
	}

	public static event System.Action OnTimeUpdateSuccess;
	public static void FireOnTimeUpdateSuccess(){
		if (OnTimeUpdateSuccess != null)
			OnTimeUpdateSuccess ();
	}
	public static event System.Action OnDataStoreLoaded;
	public static void FireOnDataStoreLoaded(){
		if (OnDataStoreLoaded != null)
			OnDataStoreLoaded ();
	}
	public static event System.Action OnLevelDataLoaded;
	public static void FireOnLevelDataLoaded(){
		if (OnLevelDataLoaded != null)
			OnLevelDataLoaded ();
	}
	public static event System.Action OnStageCompleted;
	public static void FireOnStageCompleted(){
		if (OnStageCompleted != null)
			OnStageCompleted ();
	}
	public static event System.Action OnFBLoginCompleted;
	public static void FireOnFBLoginCompleted(){
		if (OnFBLoginCompleted != null)
			OnFBLoginCompleted ();
		else
			_D.Log ("OnFBLoginCompleted is null", false);
	}
	public static event System.Action OnFBLogout;
	public static void FireOnFBLogout(){
		if (OnFBLogout != null)
			OnFBLogout ();
	}

	public static event System.Action OnFBUserInfoFetched;
	public static void FireOnFBUserInfoFetched(){
		if (OnFBUserInfoFetched != null)
			OnFBUserInfoFetched ();
	}



}
