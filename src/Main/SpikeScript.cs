/*
 * Restarts the level with a fade whenever any 2D collider enters this trigger.
 */
using UnityEngine;

public class SpikeScript : MonoBehaviour {
	void OnTriggerEnter2D (Collider2D other) {
		Transitions.FadeRestart (0.75f);
	}
}
