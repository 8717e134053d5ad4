using UnityEngine;
using System.Collections.Generic;

public class GUIs : MonoBehaviour {

	public enum Transition{Fade, Cut, Zoom};

	public List<GUIplansza> guis;

	public List<int> hashNames;

	private static GUIs _instance;
	public static GUIs instance{
		get{
			if(_instance==null)_instance=FindObjectOfType<GUIs>();
			return _instance;
		}
	}

	void Awake(){
		ExtensionsGeneric<GUIplansza>.AddChilds(guis, transform.gameObject, false);
		hashNames = new List<int>();
		for(int i=0; i<guis.Count; i++){
			GUIplansza plansza = guis[i];
			plansza.Awake(); //init (but not in original Awake)
			hashNames.Add(plansza.hashName);
		}
	}
	
	public GUIplansza SetActiveGUI(string n, bool czy, Transition effect = Transition.Fade, float duration = 0f)
		{
			int hash = n.GetHashCode();
			for(int i=0; i<guis.Count; i++)
			{
				if(hashNames[i]==hash)
				{					
					if(czy){ //show gui
						guis[i].gameObject.SetActive(czy);
						guis[i].StopAllFades();
						
						if(effect==Transition.Fade){
							guis[i].FadeIn(duration);
						}
						if(effect==Transition.Cut){
							guis[i].CutIn();
						}
						if(effect==Transition.Zoom){
							
						}
						
					}
					else if(guis[i].gameObject.activeSelf){ //hide gui - only if it's active
						guis[i].StopAllFades();
						
						if(effect==Transition.Fade){
							guis[i].FadeOut(duration);
						}
						
						if(effect==Transition.Cut){
							guis[i].CutOut();
						}
					}
					
					return guis[i];
				}
			}
			Debug.LogError("Nie znaleziono gui o nazwie " + n);
			return null;
		}

	/// <summary>
	/// Turns off all GUIs.
	/// Also sets alpha to 0.
	/// </summary>
	public void TurnOffAll()
	{
		foreach(GUIplansza plansza in guis)
		{
			plansza.SetAlpha(0);
			if(plansza.gameObject.activeSelf) //hides only active guis, so materials won't be recolored
				plansza.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Turns off all GUIs by fade.
	/// </summary>
	public void TurnOffAllFade(float duration)
	{
		foreach(GUIplansza plansza in guis)
		{
			if(plansza.gameObject.activeSelf) //hides only active guis, so materials won't be recolored
				plansza.FadeOut(duration);
		}
	}

	/// <summary>
	/// Sprawdza czy dane GUI jest aktywne.
	/// </summary>
	/// <returns><c>true</c>, if GUI is active <c>false</c> otherwise.</returns>
	/// <param name="n">Nazwa gui do sprawdzenia.</param>
	public bool isActiveGUI(string n)
	{
		int hash = n.GetHashCode();
		for(int i=0; i<guis.Count; i++)
		{
			if(hashNames[i]==hash)
			{
				if(guis[i].gameObject.activeInHierarchy){
					return true;
				}
				
				return false;
			}
		}
		Debug.LogError("Nie znaleziono gui o nazwie " + n);
		return false;
	}

	/// <summary>
	/// Gets the GUI's GameObject component.
	/// </summary>
	/// <returns>The GameObject component.</returns>
	/// <param name="n">The name of the GUI to fetch.</param>
	public GameObject Get(string n)
	{
		int hash = n.GetHashCode();
		for(int i=0; i<guis.Count; i++)
		{
			if(hashNames[i]==hash)
			{
				return guis[i].gameObject;
			}
		}
		Debug.LogError("Nie znaleziono gui o nazwie " + n);
		return null;
	}

	/// <summary>
	/// Wyślij wiadomość (jako string) do GUI'a nadając wiadomość.
	/// Uwaga! Jeżeli GUI jest nieaktywny to nie wyśle wiadomości.
	/// </summary>
	/// <param name="message">Wiadomość do wysłania.</param>
	/// <param name="receiver">Odbiorca wiadomości.</param>
	public void Send(string message, string receiver)
	{
		Send(message, new string[1]{receiver});
	}

	/// <summary>
	/// Wyślij wiadomość (jako string) do GUI'a nadając wiadomość.
	/// Uwaga! Jeżeli GUI jest nieaktywny to nie wyśle wiadomości.
	/// </summary>
	/// <param name="message">Wiadomość do wysłania.</param>
	/// <param name="receivers">Odbiorcy wiadomości.</param>
	public void Send(string message, string[] receivers)
	{
		foreach(string rec in receivers)
		{
			GameObject GO = Get(rec);
			if(GO!=null){
                
                if(GO.activeInHierarchy)
				    GO.SendMessage(message);
			}
		}
	}

}
