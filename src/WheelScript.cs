using UnityEngine;

[System.Serializable]
public class WheelScript : MonoBehaviour {
	
	public bool isOnGround;
	
	// Colliders the wheel touches now
	int contacts;
	
	// Use this for initialization
	public void Start () {
		isOnGround = false;
	}
	
	// Update is called once per frame
	
	public void Update () {
		
	}
	
	
	/// <summary>
	/// Empty handlers; ground contact comes from Enter and Exit alone.
	/// </summary>
	public void OnCollisionStay (Collision collision) {
	}
	
	public void OnCollisionEnter (Collision collision) {
		// Any collision counts as ground, not only terrain.
		contacts++;
		isOnGround = true;
	}
	
	public void OnCollisionExit (Collision collision) {
		// The flag clears when the last contact ends.
		contacts--;
		isOnGround = contacts > 0;
	}
}
