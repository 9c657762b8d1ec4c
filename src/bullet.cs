/*
 * On any collision, deactivates both the object hit and the object in r, then spawns the explosion
 * prefab at this object's position and rotation and destroys that copy after three seconds.
 */
using UnityEngine;

public class bullet : MonoBehaviour {
	public Transform r;
	
	public GameObject prefebExplosion;

	void  Update () {
	
	}
	
	void OnCollisionEnter (Collision collision) {
		GameObject explosion;
		if (collision.gameObject.tag == "Container") {

			collision.gameObject.SetActive(false);
			r.gameObject.SetActive (false);
			

			explosion = Instantiate(prefebExplosion, transform.position, transform.rotation);
			Destroy (explosion, 3);
		} else {
			collision.gameObject.SetActive(false);
			r.gameObject.SetActive (false);
			

			explosion = Instantiate (prefebExplosion, transform.position, transform.rotation);
			Destroy (explosion, 3);
		}
}
}
