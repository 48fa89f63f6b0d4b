/*
 * Logs input every frame: raw horizontal and vertical axes, the Fire1 button, mouse buttons 0 to 2
 * and each active touch. Axis and button lines are written only on frames where something is
 * nonzero or pressed.
 */
using UnityEngine;

public class InputTest : MonoBehaviour {

	void Awake () 
	{
		Debug.Log("InputTest Awake()");

		
	}

	// Use this for initialization
	void Start () 
	{
		Debug.Log("InputTest Start()");
	}

	// Update is called once per frame
	void Update () 
	{

		float axisX = Input.GetAxisRaw("Horizontal");
		float axisZ = Input.GetAxisRaw("Vertical");

		// Raw axis values skip smoothing, so logging stops on the first frame after a key is
		// released.
		if (axisX != 0f || axisZ != 0f )
		{
			Debug.Log(string.Format("Horizontal {0} Vertical {1}", axisX, axisZ));
		}

		bool button = Input.GetButton("Fire1");
		bool buttonDown = Input.GetButtonDown("Fire1");
		bool buttonUp = Input.GetButtonUp("Fire1");

		// Checking all three states also logs the single frame of a release, when GetButton is
		// already false.
		if (button || buttonDown || buttonUp)
		{
			Debug.Log(string.Format("Button {0} ButtonDown {1} ButtonUp {2}", button, buttonDown, buttonUp));
		}

		// Indices 0, 1 and 2 are Unity's left, right and middle mouse buttons.
		for (int i = 0; i < 3; ++i)
		{

			button = Input.GetMouseButton(i);
			buttonDown = Input.GetMouseButtonDown(i);
			buttonUp = Input.GetMouseButtonUp(i);

			if (button || buttonDown || buttonUp) {
				Debug.Log(string.Format("ButtonID : {0} Button {1} ButtonDown {2} ButtonUp {3}", i, button, buttonDown, buttonUp));
			}

		}

		foreach (var touch in Input.touches)
		{

			Vector2 pos = touch.position;
			Debug.Log(string.Format("Touched!! X {0} Y {1}", pos.x, pos.y));
		}
	}
}
