/*
 * Social popup whose buttons log in or out and open leaderboards or achievements through
 * SocialController, each with a click sound. Update polls Social.localUser.authenticated every
 * frame. Button states and the label therefore follow login changes that complete later.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUI_SocialGPG : GUIplansza {

    public Image logInImage;
    public Text logInText;

    public Button logIn;
    public Button leaderboards;
    public Button achievements;

    public Sprite pressedSprite;
    public Sprite normalSprite;

    public void ShowLeaderboards()
    {
        AudioManager.instance.Play("button_click");
        SocialController.GetInstance().ShowLeaderboard();
    }

    public void ShowAchievements()
    {
        AudioManager.instance.Play("button_click");
        SocialController.GetInstance().ShowAchievements();
    }

    public void LogInOut()
    {
        AudioManager.instance.Play("button_click");
        // The same button toggles, choosing log out or log in from the current state.
        if (Social.localUser.authenticated)
        {
            SocialController.GetInstance().LogOut();
        }else
        {
            SocialController.GetInstance().LogIn();
        }

        
    }

    void Update()
    {
        UpdateButtons();
    }

    private void UpdateButtons()
    {
        
        if (Social.localUser.authenticated)
        {
            // Leaderboards and achievements can be pressed only while a user is authenticated.
            leaderboards.interactable = true;
            achievements.interactable = true;
            logInText.text = "LOG OUT";
        }else
        {
            leaderboards.interactable = false;
            achievements.interactable = false;
            logInText.text = "LOG IN";
        }
    }
   
    public void CloseSocialPopUp()
    {
        gameObject.SetActive(false);
    }
}
