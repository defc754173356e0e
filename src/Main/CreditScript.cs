/*
 * Scrolls the credits upward at Speed units per second after a StartTime pause, waits EndTime once
 * scrolling ends, then fades to the menu scene.
 */
using UnityEngine;

public class CreditScript : MonoBehaviour {
	public float StartTime = 3;
	public float EndTime = 3;
	public float Speed = 20;

	float time, distance, moved;

	void Start () {
		Transform thanks = transform.FindChild ("Thanks");
		// Scrolling stops once the object has risen by this much, which brings the Thanks child to
		// world height zero. For example, a Thanks child at y = -40 gives 40 units.
		distance = -thanks.position.y;
		time = 0;
	}

	void Update () {
		if (moved < distance) {
			if (time < StartTime) {
				time += Time.deltaTime;
			} else {
				float movement = Speed * Time.deltaTime;
				transform.position += Vector3.up * movement;
				moved += movement;
			}
		} else if (time < EndTime + StartTime) {
			time += Time.deltaTime;
		} else {
			Transitions.FadeToScene (3, LevelList.Menu);
		}
	}
}
