using UnityEngine;

[System.Serializable]
public class FinishLine : MonoBehaviour {
	
	public ObjectivesManager objectives;
	
	// Crossing the finish line wins the level if all objectives are complete, else shows what is missing
	public void OnTriggerEnter (Collider other) {
		if (objectives.checkObjectives()) {
			defines.showWinScreen = true;
		} else {
			defines.gameLost = true;
			objectives.getIncompleteObjectives();
			defines.showIncompleteObjectives = true;
		}
	}
}
