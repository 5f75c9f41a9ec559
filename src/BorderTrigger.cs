/*
 * Plays a shared hit sound whenever a Bullet-tagged collider enters this border, using the
 * AudioSource found by tag in Start.
 */
using UnityEngine;

public class BorderTrigger : MonoBehaviour {

	public static AudioSource bulletHitted;

	void Start() {
		bulletHitted = GameObject.FindGameObjectWithTag("InvulBrickHitted").GetComponent<AudioSource>(); // Звук попадания в недоступную преграду
	}

	void OnTriggerEnter2D(Collider2D coll) {
		if (coll.tag == "Bullet")
			bulletHitted.Play();
	}
}
