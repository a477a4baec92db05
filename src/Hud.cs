/*
 * Runs the in-level display and game flow for a train level. Start counts the play, requests an
 * interstitial ad, refreshes the cash and XP readouts and starts a periodic energy-bar refresh.
 * StartGame sets the train moving. The pause, cash, energy-refill and level-up overlays are
 * tracked by booleans, and OnBackButtonPressed checks them in a fixed priority order. The first
 * terminal arrival or ground hit sets isGameOver, freezes the passenger trains and shows the
 * level-end screen two seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Hud : MonoBehaviour {

	public GameObject[] PassengerTrains;
	public GameObject train;	
	public GameObject startButton;
	public GameObject levelBar;
	public GameObject[] energyBars;
	public TextMesh energyText;
	public TextMesh[] cashValues,levelNumber;
	public GameObject pauseScreen;
	public GameObject energyRefillScreen;
	public AnimateTweenUsingPositionArray topbar;
	public AnimateTweenUsingPositionArray inAppScreen;
	public AnimateTweenUsingPositionArray levelUpScreen;
	public LevelCompleteFailScript failComplete;
	public AudioClip trainStoppingClip, trainMoveClip;
    /// <summary>
    /// Set only by the first ReachedTerminal or OnGroundHit call; it blocks repeat endings and
    /// stops the UpdateEnergyBars loop.
    /// </summary>
    bool isGameOver;
	/// <summary>
	/// Static, so it outlives scene reloads; Start resets it to false for each new level.
	/// </summary>
	static bool isPaused = false;
    public static bool IsPaused
	{
		get{ return isPaused; }
	}
	
    public bool IsGameOver
	{
		get{ return isGameOver; }
	}
	/// <summary>
	/// With the defaults 1 and 2, ReachedTerminal gives 3 stars for 0 or 1 moves, 2 stars for 2
	/// moves and 1 star for 3 or more.
	/// </summary>
	public int moveCountFor3Stars = 1;
	public int moveCountFor2Stars = 2;
	/// <summary>
	/// Static so IncrementMoveCounter can be called without a Hud reference; Start zeroes it per
	/// level.
	/// </summary>
	static int moveCount = 0;
	float waitBackPress;
	bool isOnCashPurchaseScreen, isOnEnergyScreen, isShowingLevelUpScreen;
	void Start () 
	{
		Constants.PlayCount++;
		AdManager.RequestAdMobInterstitial ();
		isPaused = false;
		moveCount = 0;
		UpdateExperienceLevelBar ();
		UpdateCash ();
		StartCoroutine (UpdateEnergyBars ());
		GAManager.LogDesignEvent ("Episode" + Constants.selectedEpisode + ":Level" + Constants.selectedLevel + ":Start");
	}

	#region Game
	void Update()
	{
		// After a handled Escape or P press, further presses are ignored for one second;
		// unscaledDeltaTime keeps this cooldown running while Time.timeScale is 0.
		if (waitBackPress <= 0) {
			if (Input.GetKeyUp (KeyCode.Escape) || Input.GetKeyUp (KeyCode.P)) {
				OnBackButtonPressed ();
				waitBackPress = 1f;
			}
		} else {
			waitBackPress -= Time.unscaledDeltaTime;
		}
	}
	public void UpdateCash()
	{
		foreach (TextMesh text in cashValues) {
			text.text = PreferenceManager.getPlayerCash ().ToString ();		
		}
	}
	public void UpdateExperienceLevelBar()
	{
		int num = 1,deno=1;
		// getXP_LEVEL returns the level and fills num and deno by reference; the bar's x scale is
		// num/deno, so 3 and 4 give 0.75.
		int lv=PreferenceManager.getXP_LEVEL (ref num,ref deno);
		foreach (var item in levelNumber) {
			item.text=lv.ToString();
		}
		LeanTween.scale (levelBar, new Vector3 ((float)num / deno, 1, 1), 0.75f).setUseEstimatedTime (true);
	}
	void OnEnable()
	{
		// The handler is added here and removed in OnDisable, so the static event stops calling
		// this Hud once it is disabled.
		InAppHandler.CashPurchased+=updateCash;
	}
	void OnDisable()
	{
		InAppHandler.CashPurchased-=updateCash;
	}
	void updateCash(int amount)
	{
		MonoBehaviour.print ("cash bought"+amount);
		UpdateCash ();
	}
	void UpdateEnergyBarForce()
	{
		Vector3 vector = Vector3.one;
		// The energy fraction is used directly as the x scale of every bar, so a value of 1 means
		// full bars and selects the "already full" text.
		vector.x = EnergyManager.EnergyPercentage;
		foreach (GameObject barObj in energyBars) {
			barObj.transform.localScale=vector;
		}
		if (EnergyManager.EnergyPercentage == 1) {
			energyText.text="YOUR ENERGY IS ALREADY\nFULL";
		}else{
			// The wait is floored to whole minutes and then 1 is added: 150 gives (int)2.5 = 2, so
			// the text reads 3, and any value under 60 reads 1.
			energyText.text="OPERATING REQUIRES ENERGY!\nYOUR ENERGY WILL INCREASE\nAUTOMATICALLY IN "+((int)(EnergyManager.TimeTillNextEnergy/60f)+1)+" MINUTES";
		}


	}
	IEnumerator UpdateEnergyBars()
	{
		// The loop refreshes every 10 seconds until game over; WaitForSeconds follows scaled time,
		// so it stalls while the game is paused.
		while (!isGameOver) {
			UpdateEnergyBarForce();
			yield return new WaitForSeconds (10);
		}
	}
	public static void IncrementMoveCounter()
	{
		moveCount ++;
	}
	public void StartGame()
	{
		StartCoroutine(startTrain ());
	}
	IEnumerator startTrain()
	{
		FindObjectOfType<SoundManager>().playTrainStartSound();
		// The one-second wait lets the start sound play before the looping move clip replaces it;
		// clearing isKinematic on the Sphere child hands it to physics.
		yield return new WaitForSeconds (1);
		train.GetComponent<AudioSource>().clip=trainMoveClip;
		train.GetComponent<AudioSource>().loop=true;
		train.GetComponent<AudioSource>().Play();
		train.transform.FindChild("Sphere").rigidbody.isKinematic = false;
		startButton.SetActive(false);
		TutorialScript tutorial = FindObjectOfType<TutorialScript> ();
		if (tutorial != null) 
		{
			tutorial.tutorialComplete();
		}
		tunnelTutorialScript Tunneltutorial = FindObjectOfType<tunnelTutorialScript> ();
		if (Tunneltutorial != null) 
		{
			Tunneltutorial.tutorialComplete();
		}
	}
	void ShowAdd()
	{
		PreferenceManager.NumberOfTimesGameIsPlayed++;
		PreferenceManager.NumberOfTimesTillSuggestion--;
		AdManager.ShowAdmonInterstitial ();
	}
	public void ReStart()
	{
		ShowAdd ();
		FindObjectOfType<SoundManager>().stopTrainMoveSound();		
		if (EnergyManager.HasEnoughEnergyToPlay ()) {
			EnergyManager.UseEnergy ();
			if(isPaused)
			{
				OnResumePressed();
			}
			SwitchScreenScript.Target = Application.loadedLevelName;
			Application.LoadLevel ("LoadingScene");
		} else {
			OnAddEnergyPressed();
		}
	}
	#endregion

	#region CashScreen
	public void OnAddCashPressed()
	{
		// Any open energy screen is closed first, and a running game is paused, before the
		// purchase panel slides in; MoveToPostion(0) shows a panel and 1 hides it.
		if (isOnCashPurchaseScreen) {
			return;
		}
		if (isOnEnergyScreen) {
			OnEnergyRefillCanceled ();
		}
		if (!isGameOver && !isPaused) {
			OnPausePressed ();
		}
		isOnCashPurchaseScreen = true;
		inAppScreen.MoveToPostion (0);	
	}
	void OnCashScreenCancelled()
	{
		isOnCashPurchaseScreen = false;
		inAppScreen.MoveToPostion (1);	
	}
	
	/// <summary>
	/// Mutes the trains and signals and freezes time, then shrinks the HUD and, once that tween
	/// ends, grows the pause screen and brings in the top bar.
	/// </summary>
	void OnPausePressed()
	{
		isPaused = true;
		FindObjectOfType<SoundManager>().playpopupSound();
		train.GetComponent<AudioSource>().volume=0;
		muteAllPassengerTrainsAndSignals();
		Time.timeScale = 0;
		Methods.TweenBubble (gameObject, Vector3.one, Vector3.zero, 0.25f, LeanTweenType.easeOutSine, () => {
			Methods.TweenBubble (pauseScreen, Vector3.zero, Vector3.one, 1f, LeanTweenType.easeOutElastic, () => {
			});
			topbar.MoveToPostion (0);
		});
	}
	void OnResumePressed()
	{
		// Reverses OnPausePressed, but restores passenger trains to 0.3 volume, not 1.
		isPaused = false;
		train.GetComponent<AudioSource>().volume=1;
		unmuteAllPassengerTrainsAndSignals();
		Time.timeScale = 1;
		topbar.MoveToPostion (1);
		Methods.TweenBubble (pauseScreen, Vector3.one, Vector3.zero, 0.25f, LeanTweenType.easeOutSine, () => {
			Methods.TweenBubble (gameObject, Vector3.zero, Vector3.one, 1f, LeanTweenType.easeOutElastic, () => {
			});
		});
	}
	
	void muteAllPassengerTrainsAndSignals(){
		// When PassengerTrains is null, the signals are left unmuted too.
		if(PassengerTrains==null)return;
		foreach (GameObject train in PassengerTrains) {
			train.GetComponent<AudioSource>().volume=0;
		}
		Signal[] signals = FindObjectsOfType<Signal>();
		foreach(Signal signal in signals){
			signal.gameObject.GetComponent<AudioSource>().volume=0;
		}
	}
	void unmuteAllPassengerTrainsAndSignals(){
		if(PassengerTrains==null)return;
		foreach (GameObject train in PassengerTrains) {
			train.GetComponent<AudioSource>().volume=0.3f;
		}
		Signal[] signals = FindObjectsOfType<Signal>();
		foreach(Signal signal in signals){
			signal.gameObject.GetComponent<AudioSource>().volume=1;
		}
	}
	#endregion

	#region Energy Screen
	public void OnAddEnergyPressed()
	{
		if (isOnEnergyScreen) {
			return;
		}
		// After game over, only the refill screen is shown. During play, the visible pause screen
		// or HUD is shrunk, time is frozen and the refill UI tutorial starts when energy is below
		// 9 and the tutorial is not done.
		if (isGameOver) {
			isOnEnergyScreen =true;	
			if (isOnCashPurchaseScreen) {
				OnCashScreenCancelled ();
			}
			Methods.TweenBubble (energyRefillScreen, Vector3.zero, Vector3.one, 1f, 0.25f, LeanTweenType.easeOutElastic, () => {
				if(EnergyManager.EnergyValue<9 && !PreferenceManager.getRefillTutorialDone())
				{
				}
			});
		}else{
			if (isPaused) {
				Methods.TweenBubble (pauseScreen, Vector3.one, Vector3.zero, 0.25f, LeanTweenType.easeOutSine, () => {
				});
			} else {
				Methods.TweenBubble (gameObject, Vector3.one, Vector3.zero, 0.25f, LeanTweenType.easeOutSine, () => {
				});
			}
			if (isOnCashPurchaseScreen) {
				OnCashScreenCancelled ();
			}
			isPaused = true;
			Time.timeScale = 0;
			
			isOnEnergyScreen = true;
			Methods.TweenBubble (energyRefillScreen, Vector3.zero, Vector3.one, 1f, 0.25f, LeanTweenType.easeOutElastic, () => {
				topbar.MoveToPostion (0);
				if(EnergyManager.EnergyValue<9 && !PreferenceManager.getRefillTutorialDone())
				{
					FindObjectOfType<UITutorial>().StartTutorial(cashValues);
				}
			});
		}
	}
	void OnEnergyRefillCanceled()
	{
		isOnEnergyScreen = false;
		// During play, closing the refill screen brings back the pause screen, so the game stays
		// paused; after game over it only hides the refill screen.
		if(isGameOver)
		{
			Methods.TweenBubble (energyRefillScreen, Vector3.one, Vector3.zero, 0.25f, LeanTweenType.easeOutSine, () => {
			});
		}else{					
			Methods.TweenBubble (energyRefillScreen, Vector3.one, Vector3.zero, 0.25f, LeanTweenType.easeOutSine, () => {
				Methods.TweenBubble (pauseScreen, Vector3.zero, Vector3.one, 1f, LeanTweenType.easeOutElastic, () => {
				});
			});
		}
	}
	void OnEnergyRefillPressed()
	{
		// A free refill first credits 1000 so the cost check passes, then the usual 1000 is
		// deducted, giving a net cost of zero. A paid refill with 1500 cash leaves 500.
		if (Constants.IsFreeRefill) {
			PreferenceManager.incrementPlayerCash(1000);
		}
		if (PreferenceManager.getPlayerCash () >= 1000 && EnergyManager.EnergyPercentage < 1) {
			EnergyManager.FillEnergy ();
			if(Constants.IsFreeRefill)
			{
				PreferenceManager.setRefillTutorialDone(true);
				FindObjectOfType<UITutorial>().DismissTutorial();
			}
			Constants.IsFreeRefill =false;
			PreferenceManager.decrementPlayerCash(1000);
			UpdateCash();
			OnEnergyRefillCanceled();
			UpdateEnergyBarForce ();
		} else if(PreferenceManager.getPlayerCash()<1000)
		{
			Constants.ShowInappForEnergyRefill (()=>{
				OnAddCashPressed();
			});
			OnEnergyRefillCanceled();
		}
	}
	#endregion

	#region LevelEndScreen
	void OnBackButtonPressed()
	{
		// The topmost overlay is closed first; pausing is the fallback when nothing is open.
		if (isShowingLevelUpScreen) {
			OnLevelUpContinuePressed();
		} else if (isOnEnergyScreen) {
			OnEnergyRefillCanceled ();
		} else if (isOnCashPurchaseScreen) {
			OnCashScreenCancelled ();		
		} else if (isGameOver) {
			OnLevelsPressed();
		} else if (isPaused) {
			OnResumePressed();
		} else {
			OnPausePressed();
		}
	}
	void OnLevelsPressed()
	{
		ShowAdd ();
		FindObjectOfType<SoundManager>().stopTrainMoveSound();
		if(isPaused)
		{
			OnResumePressed();
		}
		// The flag and target are read by other scenes; the LoadingScene then moves on to "Menu
		// 1".
		Constants.isComingForLevels = true;
		SwitchScreenScript.Target="Menu 1";
		Application.LoadLevel ("LoadingScene");
	}
	#endregion
	#region GameCompletion
	public  void ReachedTerminal(string name)
	{
		if (isGameOver) {
			return;
		}
		isGameOver = true;
		stopPassengerTrain();
		// Stars come from the move thresholds; see the worked numbers on moveCountFor3Stars.
		int stars = 3;
		if (moveCount > moveCountFor2Stars) {
			stars = 1;		
		} else if (moveCount > moveCountFor3Stars) {
			stars = 2;		
		} else {
			stars = 3;
		}
		// CallAfterDelay uses scaled time, so the level-end screen appears two seconds after the
		// ending.
		StartCoroutine (CallAfterDelay(2,()=>{
			Methods.TweenBubble (gameObject, Vector3.one, Vector3.zero, 0.25f, LeanTweenType.easeOutSine, () => {
			});		
			topbar.MoveToPostion (0);
			failComplete.ShowLevelEndScreen(true,stars,"NA");	
		}));
	}
	public  void OnGroundHit()
	{
		// The check comes before the overload so the accident sound plays only on the first hit.
		if(isGameOver)
		{
			return;
		}
		OnGroundHit ("Train was derailed.");
		FindObjectOfType<SoundManager>().playTrainAccidentSound();
	}
	public void OnGroundHit(string message) {
		if (isGameOver) {
			return;
		}
		isGameOver =  true;
		stopPassengerTrain();
		StartCoroutine (CallAfterDelay (2, () => {
			Methods.TweenBubble (gameObject, Vector3.one, Vector3.zero, 0.25f, LeanTweenType.easeOutSine, () => {
			});
			topbar.MoveToPostion (0);			
			failComplete.ShowLevelEndScreen (false, 0, message);	
		}));
	}
	void stopPassengerTrain(){
		if(PassengerTrains==null)return;
		// Each passenger train plays the stopping clip once, and all of its child rigidbodies
		// become kinematic so physics no longer moves them.
		foreach (GameObject train in PassengerTrains) {
			train.GetComponent<AudioSource>().loop=false;
			train.GetComponent<AudioSource>().clip=trainStoppingClip;
			train.GetComponent<AudioSource>().Play();
			Rigidbody[] bodies=train.GetComponentsInChildren<Rigidbody>();
			foreach(Rigidbody body in bodies){
				body.isKinematic=true;
			}
		}
	}
	IEnumerator CallAfterDelay(float delay, System.Action onCall)
	{
		yield return new WaitForSeconds (delay);
		onCall ();
	}
	#endregion
	#region LevelUp
	public void ShowLevelUpScreen()
	{
		// The flag makes the back key dismiss this screen before any other overlay.
		isShowingLevelUpScreen = true;
		levelUpScreen.MoveToPostion (0);
		GAManager.LogDesignEvent ("Episode" + Constants.selectedEpisode + ":Level" + Constants.selectedLevel + ":Success:LevelUP");
	}
	void OnLevelUpContinuePressed()
	{
		isShowingLevelUpScreen = false;
		levelUpScreen.MoveToPostion (1);
	}
	#endregion			
}
