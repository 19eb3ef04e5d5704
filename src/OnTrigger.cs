/*
 * Activates the assigned Object whenever a collider enters this trigger.
 */
using UnityEngine;

public class OnTrigger : MonoBehaviour {
	public GameObject Object;

	void OnTriggerEnter () {
		Object.SetActive (true);
	}
}
