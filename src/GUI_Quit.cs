/*
 * Panel whose single action quits the application.
 */
using UnityEngine;

public class GUI_Quit : GUIplansza {
	
	public void QuitGame()
	{
		Application.Quit ();
	}

}
