/*
 * Holds two UI image references, body and item, for other code to use.
 */
using UnityEngine;
using UnityEngine.UI;

public class Shadow : MonoBehaviour {

	public Image body;
	public Image item;
}
