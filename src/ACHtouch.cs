/*
 * Holds the state of one finger slot: the object it belongs to, where it started, where it is now,
 * its last movement and its finger id.
 */
using UnityEngine;

public class ACHtouch{

	public GameObject gameObject;
	public Vector2 startPosition;
	public Vector2 deltaPosition;
	public Vector2 position;
	public int fingerId;

	public ACHtouch()
	{
		gameObject=null; 
		startPosition=Vector2.zero; 
		deltaPosition=Vector2.zero; 
		position=Vector2.zero; 
		// 999 marks a slot with no finger; an empty slot itself is recognised by gameObject being
		// null.
		fingerId=999;
	}

	/// <summary>
	/// Used for drag and end phases; keeps gameObject and startPosition so the tap test still
	/// compares against the down position.
	/// </summary>
	public void Modify(Touch touch)
	{
		deltaPosition=touch.deltaPosition;
		position=touch.position;
		fingerId=touch.fingerId;
	}

	/// <summary>
	/// The down-event form, and the only Touch overload that sets startPosition.
	/// </summary>
	public void Modify(GameObject o, Touch touch)
	{
		gameObject=o;
		deltaPosition=touch.deltaPosition;
		position=touch.position;
		fingerId=touch.fingerId;

		startPosition=touch.position;
	}

	public void Modify(GameObject o, Vector2 deltaPosition, Vector2 position, int fingerId)
	{
		gameObject=o;
		this.deltaPosition=deltaPosition;
		this.position=position;
		this.fingerId=fingerId;	
	}

	public void Modify(GameObject o, Vector2 startPosition, int fingerId)
	{
		gameObject=o;
		deltaPosition=Vector2.zero;
		this.startPosition=startPosition;
		position=startPosition;
		this.fingerId=fingerId;	
	}

	public void Modify(Vector2 deltaPosition, Vector2 position, int fingerId)
	{
		this.deltaPosition=deltaPosition;
		this.position=position;
		this.fingerId=fingerId;	
	}

	/// <summary>
	/// Leaves fingerId and startPosition as they were; the slot counts as free because gameObject
	/// is null.
	/// </summary>
	public void Clear()
	{
		gameObject=null;
		deltaPosition=Vector2.zero;
		position=Vector2.zero;
	}

}
