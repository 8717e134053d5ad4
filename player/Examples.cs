using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The two short examples: touch routing through ACHmultiTouch, and the native alert of TestScript.
/// </summary>
public static class Examples
{
	// A 1 x 1 mover at (0, 2) and a pad at (0, -2): on screen about (360, 896) and (360, 384).
	public static void Touch()
	{
		GameObject camera = new GameObject("Main Camera");
		camera.transform.position = new Vector3(0f, 0f, -10f);
		camera.AddComponent<Camera>();

		GameObject mover = Receiver("Mover", new Vector3(0f, 2f, 0f), true);
		GameObject pad = Receiver("Pad", new Vector3(0f, -2f, 0f), false);

		GameObject router = new GameObject("ACHmultiTouch");
		router.SetActive(false);
		ACHmultiTouch touch = router.AddComponent<ACHmultiTouch>();
		touch.maxTouches = 5;
		touch.colliders2D = true;
		touch.receivers = new List<GameObject> { mover, pad };
		router.SetActive(true);
	}

	public static void Alert()
	{
		new GameObject("TestScript").AddComponent<TestScript>();
	}

	static GameObject Receiver(string name, Vector3 position, bool moves)
	{
		GameObject go = new GameObject(name);
		go.transform.position = position;
		go.AddComponent<BoxCollider2D>();
		if (moves)
		{
			go.AddComponent<TouchMover>();
		}
		go.AddComponent<TouchLog>();
		return go;
	}
}

/// <summary>
/// Prints the touch messages that reach its object, and where the object stands.
/// </summary>
public class TouchLog : MonoBehaviour
{
	void OnTouchDown(ACHtouch t) { Print("OnTouchDown", t); }
	void OnTouchDrag(ACHtouch t) { Print("OnTouchDrag", t); }
	void OnTap(ACHtouch t) { Print("OnTap", t); }
	void OnTouchUp(ACHtouch t) { Print("OnTouchUp", t); }

	void Print(string message, ACHtouch t)
	{
		Debug.Log(name + " got " + message + " at " + t.position + ", stands at " + transform.position);
	}
}
