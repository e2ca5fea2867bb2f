using UnityEngine;

public class LeviathanMouth : MonoBehaviour {

	private Leviathan leviathan;

	void Awake() {
		// The Leviathan must sit on the root object above this collider.
		leviathan = transform.root.GetComponent<Leviathan>();
	}

	void OnTriggerEnter(Collider other) {
		//player bullet hit mouth - check others because they may be invincible
		if(other.gameObject.layer == 21 || other.gameObject.layer == 13 || other.gameObject.layer == 12) {
			// HitMouth itself checks vulnerability; only the layer is filtered here.
			leviathan.HitMouth();
		}
	}
}
