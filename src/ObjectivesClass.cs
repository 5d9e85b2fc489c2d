// One level's goals, set in the inspector
[System.Serializable]
public class ObjectivesClass {
	
	public int requiredBackFlips;
	public int requiredFrontFlips;
	public float requiredWheelieDistance;
	public float requiredTime;
}
