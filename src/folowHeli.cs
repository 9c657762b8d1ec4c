using UnityEngine;

public class folowHeli : MonoBehaviour {
	private GameObject targetHeli;
	// Use this for initialization
	void  Start () {
	
	}
	
	// Update is called once per frame
	void  Update () {
		// Follows only an object named exactly "Apache(Clone)", and copies its pose with no
		// smoothing, searching the scene every frame.
		if (GameObject.Find ("Apache(Clone)")) {
			targetHeli= GameObject.Find("Apache(Clone)");
			this.transform.position = targetHeli.transform.position;
			this.transform.rotation = targetHeli.transform.rotation;
			
		}	
	}
}
