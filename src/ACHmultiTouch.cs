/*
 * Keeps a fixed set of ACHtouch slots, one per finger, and each frame turns Unity touches into
 * down, drag, tap and up messages. A touch that begins claims a slot for the receiver its ray
 * hits, or for every receiver in full-screen mode. Later phases find that slot by finger id,
 * refresh it and message the object stored in it. Send routes each message to the listener if one
 * is set, otherwise to the receiver, and drops it while locked. Awake must run before Initialize
 * or Update, since both index the slot array.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Routes touches to scene objects. Each frame it raycasts new touches against the
/// registered receivers and forwards down, drag, tap and up events through SendMessage.
/// </summary>
public class ACHmultiTouch : MonoBehaviour {
	/// <summary>
	/// Cached instance; the getter searches the scene on first use, or again once the cached object
	/// has been destroyed.
	/// </summary>
	static ACHmultiTouch _instance;  
	public static ACHmultiTouch instance  
	{  
		get  
		{  
			if(_instance==null)
			{  
				_instance=GameObject.FindObjectOfType(typeof(ACHmultiTouch)) as ACHmultiTouch;  
			}  
			return _instance;  
		}  
	} 

	/// <summary>
	/// Each receiver must carry a collider of the kind chosen by colliders2D; destroyed entries are
	/// pruned from this list inside Update.
	/// </summary>
	public List<GameObject> receivers;
	/// <summary>
	/// When set, every message goes here instead of to the touched receiver, which is still
	/// reachable through the touch's gameObject field.
	/// </summary>
	public GameObject listener=null;

	/// <summary>
	/// Sized once in Awake from maxTouches; a slot counts as in use while its gameObject is
	/// non-null.
	/// </summary>
	ACHtouch[] touches;
	public int maxTouches;
	public bool colliders2D=false;
	public bool fullScreenTouch=false;

	public bool isLocked;

	[Header("Debugger")]
	public int liczbaTouchow;
	public int allCameras;

	public bool drawTouches=false;

	public Texture2D _staticRectTexture ; 
	public GUIStyle _staticRectStyle ; 

	// Use this for initialization
	void Awake () 
	{
		touches=new ACHtouch[maxTouches];
		for (int i = 0; i < maxTouches; i++) 
		{
			touches[i]=new ACHtouch();
		}
	}

	/// <summary>
	/// Rejects objects without the matching collider type, and duplicates, with a warning rather
	/// than an exception. Changing colliders2D later does not re-check receivers already in the
	/// list.
	/// </summary>
	public void AddReceiver(GameObject o)
	{
		if(colliders2D==true)
		{
			if(o.GetComponent<Collider2D>()==null)
			{
				Debug.LogWarning("Receiver: "+o.name+"  nie ma collidera 2D!",o);
				return;
			}
		}
		else if(o.GetComponent<Collider>()==null)
		{
			Debug.LogWarning("Receiver: "+o.name+"  nie ma collidera 3D!",o);
			return;
		}

		foreach(GameObject obj in receivers)
		{
			if(obj==o)
			{
				Debug.LogWarning("mamy juz taki receiver",o);
				return;
			}
		}

		receivers.Add(o);
	}

	public void AddReceivers(List<GameObject> list)
	{
		foreach (GameObject o in list) 
		{
			AddReceiver(o);
		}
	}

	public void ClearReceivers()
	{
		receivers.Clear();
	}


	public void SetListener(GameObject o)
	{
		listener=o;
	}
	
	public void ClearListener()
	{
		listener=null;
	}

	/// <summary>
	/// Empties every slot with fingerId 999, so no finger still down keeps sending drag or up
	/// events to old receivers. A null list leaves the receiver list empty, and a null listener
	/// routes messages back to receivers.
	/// </summary>
	public void Initialize(bool colliders2D,List<GameObject> receivers,GameObject listener)
	{
		this.colliders2D=colliders2D;

		ClearReceivers();

		for (int i = 0; i < maxTouches; i++) 
		{
			touches[i].Modify(null,Vector2.zero,Vector2.zero,999);
		}

		if(receivers==null)
		{
			receivers=new List<GameObject>();
		}
		AddReceivers(receivers);
		SetListener(listener);
	}

	public void Lock()
	{
		isLocked=true;
	}

	public void Unlock()
	{
		isLocked=false;
	}


	/// <summary>
	/// Locking only suppresses messages: Update still fills and clears slots, so a finger lifted
	/// while locked never produces OnTouchUp. Inactive targets are skipped silently.
	/// </summary>
	public void Send(GameObject o,string message, ACHtouch touch)
	{
		if(isLocked==false)
		{
			if(listener!=null)
			{
				if(listener.activeInHierarchy==true)
				{
					listener.SendMessage(message,touch,SendMessageOptions.DontRequireReceiver);
				}
			}
			else
			{
				if(o.activeInHierarchy==true)
				{
					o.SendMessage(message, touch, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}


	void Update () 
	{

		// With no receivers or no main camera nothing runs at all, so slots of fingers that end
		// during such frames stay occupied.
		if(receivers.Count!=0)
		{
			if(Camera.main!=null)
			{
				allCameras=Camera.allCameras.Length;
				int howManyTouches=Input.touches.Length;
				liczbaTouchow=howManyTouches;
				// Touches beyond maxTouches are ignored this frame, while liczbaTouchow still
				// shows the full count.
				if(Input.touches.Length>maxTouches)
				{
					Debug.LogWarning("wiecej touchy niz maxTouches: "+Input.touches.Length,gameObject);
					howManyTouches=maxTouches;
				}

				if(howManyTouches>0)
				{
					for (int i = 0; i < howManyTouches; i++) 
					{
						Touch t=Input.touches[i];
						if(t.phase==TouchPhase.Began)
						{
							if(fullScreenTouch==true)
							{
								// Every receiver gets OnTouchDown, but all calls land in the one
								// slot found by this finger id, so only the last receiver in the
								// list later gets drag, tap and up.
								receivers.RemoveAll(o => o==null);
								foreach (GameObject o in receivers) 
								{
									OnTouchDown(o,i);
								}
							}
							else
							{
								if(colliders2D==true)
								{
									Ray r= Camera.main.ScreenPointToRay(t.position);
									// Only the first collider along the ray is compared, so a
									// receiver behind any other collider never gets the touch.
									RaycastHit2D hit= Physics2D.GetRayIntersection(r);
									if(hit.transform !=null)
									{

										for (int j = 0; j < receivers.Count; j++) 
										{
											GameObject o=receivers[j];
											if(o==null) 
											{
												// Destroyed receivers compare equal to null;
												// removing the entry and stepping j back keeps the
												// next entry from being skipped.
												receivers.RemoveAt(j);
												j--;
											}
											else
											{
												if(o.activeInHierarchy==true)
													if(hit.transform.gameObject==o)
													{
														if(i!=t.fingerId)
														{
															Debug.LogError(i+", "+t.fingerId,gameObject);
														}
														OnTouchDown(o,i);
														break;
													}
											}
										}
									}
								}
								else
								{
									// As in the 2D case, only the nearest hit is tested against
									// the receivers.
									RaycastHit hit;
									Ray r= Camera.main.ScreenPointToRay(t.position);
									if(Physics.Raycast(r,out hit))
									{
										if(hit.transform!=null)
										for (int j = 0; j < receivers.Count; j++) 
										{
											GameObject o=receivers[j];
											if(o==null) 
											{
												receivers.RemoveAt(j);
												j--;
											}
											else	
											{
												if(o.activeInHierarchy==true)
												if(hit.transform.gameObject==o)
												{
													OnTouchDown(o,i);
												}
											}
										}
									}
								}
							}
						}
						
						// A finger keeps the slot it was given on its down event.
						if(t.phase==TouchPhase.Moved || t.phase==TouchPhase.Stationary)
						{
							// Slot hands back a free slot when this finger holds none, so the
							// gameObject check is what skips fingers whose down event hit no
							// receiver.
							int idf=Slot(t.fingerId);
							if(idf>=0 && touches[idf].gameObject!=null)
							{
								touches[idf].Modify(Input.touches[i]);
								Send(touches[idf].gameObject,"OnTouchDrag",touches[idf]);
							}
						}

						if(t.phase==TouchPhase.Ended || t.phase==TouchPhase.Canceled)
						{
							int idf=Slot(t.fingerId);
							if(idf>=0 && touches[idf].gameObject!=null)
							{
								touches[idf].Modify(Input.touches[i]);
								// Screen distance in pixels between down and up; for example a
								// start of (100,100) and an end of (100.2,100.1) gives about 0.22,
								// a tap, while an end one pixel away is not.
								if((touches[idf].position-touches[idf].startPosition).magnitude<0.3f)
								{
									Send(touches[idf].gameObject,"OnTap",touches[idf]);
								}
								Send(touches[idf].gameObject,"OnTouchUp",touches[idf]);
								// OnTap is sent before OnTouchUp, and Clear then frees the slot
								// for the next finger.
								touches[idf].Clear();
							}
						}

					}
				}
			}
		}


	}

	void OnTouchDown(GameObject receiver, int i)
	{
		// When every slot is held by other fingers the down event is dropped, and this finger
		// stays ignored until it lifts.
		int j=Slot(Input.touches[i].fingerId);
		if(j<0) return;
		touches[j].Modify(receiver,Input.touches[i]);
		Send(receiver,"OnTouchDown",touches[j]);
	}

	/// <summary>
	/// The slot that holds this finger, else a free one, else -1.
	/// </summary>
	int Slot(int fingerId)
	{
		// Occupied slots are searched first so a finger keeps its slot; a leftover fingerId in an
		// empty slot is never matched.
		for (int j = 0; j < maxTouches; j++) 
		{
			if(touches[j].gameObject!=null && touches[j].fingerId==fingerId) return j;
		}
		for (int j = 0; j < maxTouches; j++) 
		{
			if(touches[j].gameObject==null) return j;
		}
		return -1;
	}

	void OnMouseDown(GameObject receiver)
	{
		// Writes straight into slot 0 with finger id 0, bypassing Slot, so it overwrites whatever
		// touch is held there.
		touches[0].Modify(receiver,Input.mousePosition,0);
		Send(receiver,"OnTouchDown",touches[0]);
	}
	


	void OnGUI()
	{
		if(drawTouches)
		{
			foreach (ACHtouch t in touches) 
			{
				if(t.gameObject)
				{
					float x=t.position.x;
					// GUI coordinates start at the top of the screen while touch positions start
					// at the bottom, hence the flip; the box is 40 by 40, centred on the finger.
					float y=Screen.height-t.position.y;
					Color color=Color.cyan;
					// Finger ids 0 to 4 get their own colours; any other id stays cyan.
					if(t.fingerId==0) color=Color.red;
					if(t.fingerId==1) color=Color.green;
					if(t.fingerId==2) color=Color.blue;
					if(t.fingerId==3) color=Color.yellow;
					if(t.fingerId==4) color=Color.white;
					GUIDrawRect(new Rect(x-20,y-20,40,40),color);
				}
			}
		}
	}

	public void GUIDrawRect (Rect position, Color color) 
	{
		// One 1x1 texture and one style are created lazily, and the texture is recoloured on each
		// call through SetPixel and Apply.
		if(_staticRectTexture==null)
		{
			_staticRectTexture = new Texture2D(1,1);
		}
		
		if(_staticRectStyle==null)
		{
			_staticRectStyle = new GUIStyle();
		}
		
		_staticRectTexture.SetPixel(0,0,color);
		_staticRectTexture.Apply();
		
		_staticRectStyle.normal.background = _staticRectTexture;
		
		GUI.Box(position,GUIContent.none,_staticRectStyle);
	}

}
