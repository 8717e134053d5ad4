/*
 * Makes a figure bob. The first Move comes after a random 0–20 s, then repeats every 30–40 s; both
 * delays are picked once in Start. Each Move raises the figure 5 local units and lowers it by the
 * same amount 0.5–2 s later.
 */
using UnityEngine;

public class Buyer : MonoBehaviour {

	public Sprite sitting;
	public Sprite bidding;

	void Start () {
		InvokeRepeating("Move", Random.Range(0f,20f), Random.Range(30f,40f));
	}

	public void Move() {
		MoveUp();
		Invoke("MoveDown", Random.Range(0.5f, 2f));
	}

	void MoveUp() {
		transform.localPosition += new Vector3(0,5,0);
	}

	void MoveDown() {
		transform.localPosition += new Vector3(0,-5,0);
	}

}
