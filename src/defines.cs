// The game's shared state, read and written across the scripts
public class defines {
	
	public static bool gameStarted;
	public static bool gameLost;
	public static bool showWinScreen;
	public static bool showIncompleteObjectives;
	
	public static int currentNrOfBackFlips;
	public static int currentNrOfFrontFlips;
	
	public static float currentTime;
	public static float currentWheelieDistance;
	
	// Shown on the win screen
	public static string winText = "Level Complete!";
}
