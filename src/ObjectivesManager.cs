/*
 * Runs one level's objectives for a vehicle with a body and front and rear wheels. Start adds an
 * AudioSource and scale factors from a 1024x768 reference, then startGame resets the static state
 * in defines and finds the scene objects by name. Each frame Update scores flips from the body's z
 * rotation, and once the game has started and is not lost it advances the timer and measures
 * wheelies from the two WheelScript ground flags. OnGUI reads the same defines flags to choose the
 * start window, running HUD, pause window, game-over window or win screen. The HUD drawer also
 * ends the run when the time limit is reached.
 */
using UnityEngine;

[System.Serializable]
public class ObjectivesManager : MonoBehaviour {
	
	/// <summary>
	/// Holds the required back flips, front flips, wheelie distance and time that every check,
	/// label and status line compares against.
	/// </summary>
	public ObjectivesClass myObjective;
	
	// Used to track current flip state : used for the score
	public Transform body;	
	
	// Textures
	public Texture2D background;
	public Texture2D incompleteObjectivesBackground;
	public Texture2D pauseMenuBackground;
	public Texture2D customBackground;
	
	// Styles
	public GUIStyle style;
	public GUIStyle inGameObjs;
	public GUIStyle pauseBtnStyle;
	public GUIStyle resumeBtnStyle;
	public GUIStyle restartBtnStyle;
	public GUIStyle mainMenuBtnstyle;
	
	// Adjust GUI Components resizing
	float sizeX;
	float sizeY;
	
	// GUI Window
	Rect windowRect;
	
	// Game Starting
	string startGameText;
	
	// Auxiliary string for Game Over Stats
	string auxString;
	
	// Auxiliary string for InGame Objectives
	string inGameString;
	
	// Wheelie detecting
	Vector3 startWheeliePosition;
	/// <summary>
	/// startGame overwrites both wheel references by looking up "rear wheel" and "front wheel", so
	/// values assigned in the inspector are replaced.
	/// </summary>
	public WheelScript rearWheel;
	public WheelScript frontWheel;
	/// <summary>
	/// True from the frame a wheelie starts until it ends. startWheeliePosition is only meaningful
	/// while this is true.
	/// </summary>
	bool wheelieActive;
	
	// Show/Hide Pause Screen
	bool showPauseScreen;
	
	// Score update - auxiliary
	bool flip;

	// Used for in-game objectives
	bool backC;
	/// <summary>
	/// backC, frontC and wheelieC latch on the first frame their HUD line shows COMPLETED, so
	/// objCompleteClip plays once per objective. levelComplete does the same for the applause on
	/// the win screen.
	/// </summary>
	bool frontC;
	bool wheelieC;
	bool levelComplete;
	
	// Current Player Score
	int score;
	
	public AudioSource source;
	
	public AudioClip applauseClip;
	public AudioClip objCompleteClip;
	
	// Use this for initialization
	public void Start () {
		backC		  = false;
		frontC		  = false;
		wheelieC  	  = false;
		levelComplete = false;
		
		// source is reassigned to the component added here, which playSound relies on, so Start
		// must run before any sound is played.
		this.gameObject.AddComponent("AudioSource");
		source = (AudioSource)this.gameObject.GetComponent("AudioSource");
		source.loop   = false;
		source.volume = 1;
		source.mute   = false;

		// Scale factors against a 1024x768 layout, for example a 2048x1536 screen gives 2 and 2,
		// so the 700x500 window becomes 1400x1000 and stays centred.
		sizeX = Screen.width / 1024.0f;
		sizeY = Screen.height / 768.0f;
		
		// Window size
		windowRect = new Rect((Screen.width/2) - (350 * sizeX), (Screen.height/2) - (250 * sizeY), 700 * sizeX, 500 * sizeY);
		// Called after sizeX and sizeY are set, because resizeFonts inside startGame multiplies by
		// sizeY.
		startGame();
	}
	
	/// <summary>
	/// The counters and flags live as statics in defines, and reloading the scene does not clear
	/// static fields, so each run has to reset them here.
	/// </summary>
	public void startGame () {
		
		// Setting up body and flip state
		body = GameObject.Find("body").transform;
		// Disarms any flip left over, so a rotation that was mid-flip at reset cannot score.
		flip = false;

		// Set game score to 0
		score = 0;

		// Reset time scale
		Time.timeScale = 1;
		
		// Restore Game Defines
		defines.showWinScreen = false;
		showPauseScreen = false;
		defines.gameLost = false;
		// With gameStarted false, OnGUI shows the objectives window and Update skips the timer and
		// wheelie tracking.
		defines.gameStarted = false;
		defines.currentNrOfBackFlips = 0;
		defines.currentNrOfFrontFlips = 0;
		defines.currentTime = 0;
		defines.currentWheelieDistance = 0;
		defines.showIncompleteObjectives = false;
		
		// GameObject.Find returns null when no object has that exact name, and calling
		// GetComponent on it then throws.
		rearWheel = (WheelScript) GameObject.Find("rear wheel").GetComponent("WheelScript");
		frontWheel = (WheelScript) GameObject.Find("front wheel").GetComponent("WheelScript");
		wheelieActive = false;
		
		resizeFonts();
		detectPlatform();
		
	}
	
	// Plays sound AudioClip
	public void playSound(AudioClip clip) {
		source.PlayOneShot(clip);
	}
	
	// Resize fonts
	public void resizeFonts () {
		// The cast truncates, for example 15 at a 720-pixel-high screen gives 15 * 0.9375 = 14.06,
		// stored as 14.
		style.fontSize = (int)(style.fontSize * sizeY);
		inGameObjs.fontSize = (int)(inGameObjs.fontSize * sizeY);
	}
	
	
	// Exists more than 1 platform to play this game ?
	public void detectPlatform () {
		startGameText = "Touch the screen to start the game.";
	}
	
	// Update score and record the number of flips made by the player (back/front)
	public void UpdateScore () {
		// A flip is armed only when z passes through the 210–220 degree band; if z next reads above
		// 320 (nose-up, backwards) it counts a back flip and pays 100, if below 30 a front flip and
		// pays 150, and disarms either way. A frame that skips the band never counts.
		if (body.rotation.eulerAngles.z > 210 &&
		    body.rotation.eulerAngles.z < 220)
			flip = true;
		
		// Example: a frame at z = 215 arms the flip, and a later frame at z = 330 adds 100 and one
		// back flip.
		if (body.rotation.eulerAngles.z > 320 && flip) {
			flip = false;
			score += 100;
			defines.currentNrOfBackFlips++;
		}
		// eulerAngles.z is always in 0 to 360, so neither branch can fire in the same frame that
		// arms the flip.
		if (body.rotation.eulerAngles.z < 30 && flip) {
			flip = false;
			score += 150;
			defines.currentNrOfFrontFlips++;
		}
	}
	
	// Update is called once per frame
	public void Update () {
		// Flip scoring runs every frame, whether or not the game has started or been lost.
		UpdateScore();
		
		if (defines.gameStarted == true && defines.gameLost == false) {
			// Timer
			localTimer();
			
			// Detect Wheelie
			detectWheelie();
		}
	}
	
	// Local Timer
	public void localTimer () {
		// Time.deltaTime is already 0 while timeScale is 0. This check also stops the clock once
		// the win screen shows.
		if (showPauseScreen == false && defines.showWinScreen == false)
			defines.currentTime += Time.deltaTime;
	}
	
	// Detects Wheelie
	public void detectWheelie () {	
		// A wheelie ends when both wheels are down. It adds the straight-line distance the rear
		// wheel moved, for example from x = 0 to x = 12 adds 12.
		if (rearWheel.isOnGround == true && frontWheel.isOnGround == true && wheelieActive == true) {
			wheelieActive = false;
			defines.currentWheelieDistance += Vector3.Distance(rearWheel.gameObject.transform.position, startWheeliePosition);
		}
		if (rearWheel.isOnGround == false && frontWheel.isOnGround == false && wheelieActive == true) {
			wheelieActive = false;
			defines.currentWheelieDistance += Vector3.Distance(rearWheel.gameObject.transform.position, startWheeliePosition);
		}
		// A wheelie starts only with the rear wheel down and the front wheel up. A front-only
		// contact matches none of the three branches, so an active wheelie keeps running through
		// it.
		if (rearWheel.isOnGround == true && frontWheel.isOnGround == false && wheelieActive == false) {
			wheelieActive = true;
			startWheeliePosition = rearWheel.gameObject.transform.position;
		}

	}
	
	// Chech if timer has reached its limits
	public bool checkTimer () {
		// An elapsed time exactly equal to requiredTime still returns true.
		if (defines.currentTime > myObjective.requiredTime)
			return false;
		else
			return true;
	}
	
	// Chech if all objectives have been complete while wheelie to the FINISH
	public bool checkObjectives () {
		// All four conditions must hold. The prints trace each stage passed in order and stop at
		// the first one that fails.
		if (defines.currentNrOfBackFlips >= myObjective.requiredBackFlips) {
			print ("Back Flips Objective completed!");
			if (defines.currentNrOfFrontFlips >= myObjective.requiredFrontFlips) {
				print("Front Flips Objective completed!");
				if (defines.currentWheelieDistance >= myObjective.requiredWheelieDistance) {
					print ("Wheelie Objective completed!");
					if (defines.currentTime <= myObjective.requiredTime) {
						print ("Time Objective completed!");
						return true;
					}
				}
			}
		}
		return false;
	}
	
	// Contruct string for game over objective status screen
	public void getIncompleteObjectives () {
		// Cleared first, then only unmet objectives are appended as "current/required" lines, for
		// example "Back Flips: 1/3" when one of three flips is done.
		auxString = string.Empty;
		if (defines.currentNrOfBackFlips < myObjective.requiredBackFlips)
			auxString += "Back Flips: " + defines.currentNrOfBackFlips + "/" + myObjective.requiredBackFlips + "\n";

		if (defines.currentNrOfFrontFlips < myObjective.requiredFrontFlips)
			auxString += "Front Flips: " + defines.currentNrOfFrontFlips + "/" + myObjective.requiredFrontFlips + "\n";
		
		if (defines.currentWheelieDistance < myObjective.requiredWheelieDistance)
			auxString += "Wheelie Distance: " + (Mathf.Round(defines.currentWheelieDistance)) + "/" + Mathf.Round(myObjective.requiredWheelieDistance) + "\n";
		
		if (defines.currentTime > myObjective.requiredTime)
			auxString += "Time: " + (Mathf.Round(defines.currentTime)) + "/" + Mathf.Round(myObjective.requiredTime) + "\n";
	}
	
	/// <summary>
	/// Window ids 0, 1 and 2 keep the windows distinct, and all of them move through the shared
	/// windowRect. More than one branch can draw in the same call.
	/// </summary>
	public void OnGUI() {
		// Initial Screen
		if (defines.gameStarted == false)
			windowRect = GUI.Window(0, windowRect, showObjectives, string.Empty);
		
		// Game over - show game over stats
		if (defines.showIncompleteObjectives == true) 
			windowRect = GUI.Window(1, windowRect, showGameOverStats, string.Empty);
			
		// Pause game btn + pause screen
		if (showPauseScreen == false)
		{
			// Pause Game btn
			if (GUI.Button(new Rect(Screen.width - (120 * sizeX), 20 * sizeY, 100 * sizeX, 100 * sizeY), string.Empty, pauseBtnStyle)) {
				showPauseScreen = true;
				// Stops physics and the timer until a pause-menu button sets timeScale back to 1.
				Time.timeScale = 0;
			}

			// The HUD is drawn only during play. Drawing it is also what detects the time failure.
			if (defines.gameStarted == true && defines.showWinScreen == false)
				showRealTimeObjectives();

		} else { // Pause Menu
			windowRect = GUI.Window(2, windowRect, showPauseMenu, string.Empty);
		}

		if (defines.showWinScreen == true) 
			showWinScreen();

	}
	
	// GUI for objectives showing
	public void showObjectives (int windowID) {
		GUI.DrawTexture(new Rect(0, 0, windowRect.width, windowRect.height), background);
		
		GUI.Label(new Rect(windowRect.width/2 - 150 * sizeX, windowRect.height/2 - 100 * sizeY, 300 * sizeX, 60 * sizeY), "Back Flips: " + myObjective.requiredBackFlips, style);
		GUI.Label(new Rect(windowRect.width/2 - 150 * sizeX, windowRect.height/2 - 40 * sizeY, 300 * sizeX, 60 * sizeY), "Front Flips: " + myObjective.requiredFrontFlips, style);
		GUI.Label(new Rect(windowRect.width/2 - 150 * sizeX, windowRect.height/2 + 20 * sizeY, 300 * sizeX, 60 * sizeY), "Wheelie Distance: " + myObjective.requiredWheelieDistance, style);
		GUI.Label(new Rect(windowRect.width/2 - 150 * sizeX, windowRect.height/2 + 80 * sizeY, 300 * sizeX, 60 * sizeY), "Finish in: " + myObjective.requiredTime + " seconds", style);
		GUI.Label(new Rect(windowRect.width/2 - 150 * sizeX, windowRect.height/2 + 140 * sizeY, 300 * sizeX, 60 * sizeY), startGameText, style);
		
		// Any touch whose Began phase falls inside windowRect starts the game. Space is the
		// keyboard alternative.
		if (Input.touchCount > 0) {
			for (int i = 0; i < Input.touchCount; ++i) {
				if (windowRect.Contains(Input.touches[i].position) && 
				    Input.touches[i].phase == TouchPhase.Began)
					defines.gameStarted = true;
			}
		}
		
		if (Input.GetKeyDown(KeyCode.Space))
			defines.gameStarted = true;
	}

	// Game over incomplete stats
	public void showGameOverStats (int windowID) {
		GUI.DrawTexture(new Rect(0, 0, windowRect.width, windowRect.height), incompleteObjectivesBackground);
		
		GUI.Label(new Rect(windowRect.width/2 - 150 * sizeX, windowRect.height/2 - 100 * sizeY, 300 * sizeX, 60 * sizeY), "Incomplete Objectives: ", style);
		GUI.Label(new Rect(windowRect.width/2 - 150 * sizeX, windowRect.height/2 - 40 * sizeY, 300 * sizeX, 200 * sizeY), auxString, style);
		
		// Reloading the scene runs Start and startGame again, which resets the run.
		if (Input.GetKeyDown(KeyCode.Space)) {
			defines.showIncompleteObjectives = false;
			Application.LoadLevel(Application.loadedLevel);
		}
	}
	
	// Pause Menu
	public void showPauseMenu (int windowID) {
		GUI.DrawTexture(new Rect(0, 0, windowRect.width, windowRect.height), pauseMenuBackground);
		
		// Resume Button
		if (GUI.Button(new Rect(windowRect.width/2 - 150 * sizeX, windowRect.height/2 - 135 * sizeY, 300 * sizeX, 100 * sizeY), string.Empty, resumeBtnStyle)) {
			Time.timeScale = 1;
			showPauseScreen = false;
			// Writes a preference flag for other code to read. Nothing in this class reads it.
			PlayerPrefs.SetInt("RequestInterstitial", 1);
			
		}
		
		// Start Over Button
		if (GUI.Button(new Rect(windowRect.width/2 - 150 * sizeX, windowRect.height/2 - 10 * sizeY, 300 * sizeX, 100 * sizeY), string.Empty, restartBtnStyle)) {
			Time.timeScale = 1;
			// timeScale is global and survives a scene load, so it is restored before loading.
			Application.LoadLevel(Application.loadedLevel);
		}
		
		// Main Menu Button
		if (GUI.Button(new Rect(windowRect.width/2 - 150 * sizeX, windowRect.height/2 + 115 * sizeY, 300 * sizeX, 100 * sizeY), string.Empty, mainMenuBtnstyle)) {
			Time.timeScale = 1;
			Application.LoadLevel("MainMenu1");
		}
	}
	
	public void showRealTimeObjectives () {
		GUI.DrawTexture(new Rect(Screen.width/2 - 250 * sizeX, Screen.height - (175 * sizeY), 500 * sizeX, 175 * sizeY), customBackground);

		// Back Flips
		if (defines.currentNrOfBackFlips == 0)
			inGameString = "NONE";
		else if (defines.currentNrOfBackFlips >= myObjective.requiredBackFlips) {
			inGameString = "COMPLETED";
			if (backC == false) {
				backC = true;
				playSound(objCompleteClip);
			}
		
		} else {
			// Shows progress such as "2/5" once at least one flip exists and the requirement is
			// not yet met.
			inGameString = string.Empty + defines.currentNrOfBackFlips + "/" + myObjective.requiredBackFlips;
		}
	
		GUI.Label(new Rect(Screen.width/2 - 150 * sizeX, Screen.height - (170 * sizeY), 300 * sizeX, 30 * sizeY), "Back Flips: " + inGameString, inGameObjs);
		
		// Front Flips
		if (defines.currentNrOfFrontFlips == 0)
			inGameString = "NONE";
		else if (defines.currentNrOfFrontFlips >= myObjective.requiredFrontFlips) {
			inGameString = "COMPLETED";
			if (frontC == false) {
				frontC = true;
				playSound(objCompleteClip);
			}
		
		} else {
			inGameString = string.Empty + defines.currentNrOfFrontFlips + "/" + myObjective.requiredFrontFlips;
		}
		
		GUI.Label(new Rect(Screen.width/2 - 150 * sizeX, Screen.height - (135 * sizeY), 300 * sizeX, 40 * sizeY), "Front Flips: " + inGameString, inGameObjs);
		
		// Wheelie Distance
		if (defines.currentWheelieDistance == 0)
			inGameString = "NONE";
		else if (defines.currentWheelieDistance >= myObjective.requiredWheelieDistance) {
			inGameString = "COMPLETED";
			if (wheelieC == false) {
				wheelieC = true;
				playSound(objCompleteClip);
			}
		
		} else {
			// Only the current distance is rounded, for example 7.6 of 20 shows "8/20".
			inGameString = string.Empty + Mathf.Round(defines.currentWheelieDistance) + "/" + myObjective.requiredWheelieDistance;
		}
		
		GUI.Label(new Rect(Screen.width/2 - 150 * sizeX, Screen.height - (100 * sizeY), 300 * sizeX, 30 * sizeY), "Wheelie Distance: " + inGameString, inGameObjs);
		
		// Time
		if (defines.currentTime == 0) {
			inGameString = "NONE";
		}
		else if (defines.currentTime >= myObjective.requiredTime) {
			// Once the elapsed time reaches the limit, this builds auxString, raises the flag that
			// makes OnGUI draw window 1, and freezes time so the timer stops. It repeats on each
			// GUI call while the HUD is still drawn.
			defines.showIncompleteObjectives = true; getIncompleteObjectives();
			Time.timeScale = 0;
			inGameString = "FAILED";
		}
		else {
			inGameString = string.Empty + Mathf.Round(defines.currentTime) + "/" + myObjective.requiredTime;
		}
		
		GUI.Label(new Rect(Screen.width/2 - 150 * sizeX, Screen.height - (65 * sizeY), 300 * sizeX, 30 * sizeY), "Time: " + inGameString, inGameObjs);
		
		// Score
		GUI.Label(new Rect(Screen.width/2 - 150 * sizeX, Screen.height - (35 * sizeY), 300 * sizeX, 30 * sizeY), "Score: " + score, inGameObjs);
	}
	
	public void showWinScreen () {
		// Latches so the applause plays once, even though OnGUI draws this screen on every call.
		if (levelComplete == false) {
			levelComplete = true;
			playSound(applauseClip);
		}
		
		GUI.DrawTexture(new Rect(Screen.width/2 - 250 * sizeX, Screen.height/2 - 200 * sizeY, 500 * sizeX, 400 * sizeY), customBackground);
		// The text comes from defines.winText and is set outside this class.
		GUI.Label(new Rect(Screen.width/2 - 175 * sizeX, Screen.height/2 - 175 * sizeY, 350 * sizeX, 350 * sizeY), defines.winText, inGameObjs);
	}
}
