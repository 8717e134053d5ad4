/*
 * Keeps inactive copies of wzor and hands them out, moving each copy between freeObjects and
 * activeObjects as it is taken and returned.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPool{

	public GameObject wzor;
	public List<GameObject> freeObjects;
	public List<GameObject> activeObjects;

	/// <summary>
	/// Creates ile copies up front under wzor's parent, with its position and scale, all
	/// deactivated.
	/// </summary>
	public ObjectPool(GameObject wzor, int ile)
	{
		this.wzor=wzor;
		freeObjects=new List<GameObject>();
		activeObjects=new List<GameObject>();
		for (int i = 0; i < ile; i++) 
		{
			GameObject ret=GameObject.Instantiate(wzor);
			freeObjects.Add(ret);
			ret.transform.SetParent(wzor.transform.parent,false);
			ret.transform.position=wzor.transform.position;
			ret.transform.localScale=wzor.transform.localScale;
			ret.gameObject.SetActive(false);
		}
	}

	public GameObject GetObject()
	{
		GameObject ret=null;

		// When no copy is free the pool grows by one new copy and logs a warning instead of
		// failing; it joins activeObjects, so ReturnObject later moves it to the free list.
		if(freeObjects.Count==0)
		{
			ret=GameObject.Instantiate(wzor);
			activeObjects.Add(ret);
			ret.transform.parent=wzor.transform.parent;
			ret.transform.position=wzor.transform.position;
			ret.transform.localScale=wzor.transform.localScale;
			Debug.LogWarning("Zabraklo Obiektow w ObjectPooling, dodalem nowy.",ret.gameObject);
		}
		else
		{
			// Free copies are handed out from the front of the list.
			ret=freeObjects[0];
			freeObjects.RemoveAt(0);
			activeObjects.Add(ret);
		}
		ret.SetActive(true);
		return ret;
	}

	public void ReturnObject(GameObject o)
	{
		activeObjects.Remove(o);
		freeObjects.Add(o);
		o.SetActive(false);
	}

	/// <summary>
	/// Deactivates every handed-out copy and moves it to the free list in one pass.
	/// </summary>
	public void ReturnAllObjects()
	{
		foreach (GameObject o in activeObjects) {
			freeObjects.Add(o);
			o.SetActive(false);
		}
		activeObjects.Clear();
	}
}
