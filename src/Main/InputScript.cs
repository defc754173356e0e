/*
 * Polls keyboard and mouse once per frame into read-only flags. Left and Right stay true while
 * held, including the left and right mouse buttons. Up, Down, Restart, Exit and Mute are true only
 * on the frame the key goes down.
 */
using UnityEngine;

public class InputScript : MonoBehaviour {
    public bool Left {
		get;
		private set;
	}
	public bool Right {
		get;
		private set;
	}
	public bool Up {
		get;
		private set;
	}
	public bool Down {
		get;
		private set;
	}

	public bool Restart {
		get;
		private set;
	}

	public bool Exit {
		get;
		private set;
	}

	public bool Mute {
		get;
		private set;
	}

	void Update () {
		Left = Input.GetKey (KeyCode.LeftArrow) || Input.GetKey (KeyCode.A) || Input.GetMouseButton(0);
		Right = Input.GetKey (KeyCode.RightArrow) || Input.GetKey (KeyCode.D) || Input.GetMouseButton(1);
		Up = Input.GetKeyDown (KeyCode.UpArrow) || Input.GetKeyDown (KeyCode.W);
		Down = Input.GetKeyDown (KeyCode.DownArrow) || Input.GetKeyDown (KeyCode.S);

		Restart = Input.GetKeyDown (KeyCode.R) || Input.GetKeyDown (KeyCode.Backspace);
		Exit = Input.GetKeyDown (KeyCode.Q) || Input.GetKeyDown (KeyCode.Escape);

		Mute = Input.GetKeyDown (KeyCode.M);
	}
}
