/*
 * Drags its object under the finger: on each drag it moves to the point on the touch ray at its
 * current camera distance, keeping its own z; down and up only log.
 */
using UnityEngine;

public class TouchMover : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTouchDown(ACHtouch t)
	{
		Debug.Log("OnTouchDown");
	}

	void OnTouchDrag(ACHtouch t)
	{
		Ray r=Camera.main.ScreenPointToRay(t.position);
		float dist=Vector3.Distance(Camera.main.transform.position,transform.position);
		Vector3 pos=r.GetPoint(dist);
		transform.position=new Vector3(pos.x,pos.y,transform.position.z);
	}

	void OnTouchUp(ACHtouch t)
	{
		Debug.Log("OnTouchUp");
	}
}
