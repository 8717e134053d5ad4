/*
 * Refreshes the gallery welcome popup on each enable. It shows the face of the level selected in
 * GUI_Shop and exactly one of two info panels.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUI_GalleryWelcome : GUIplansza {

    public Image auctioneerImage;
    public GameObject lockedInfo;
    public GameObject unlockedInfo;

    void OnEnable()
    {
        SetAuctioneerImage();
        SetInfo();
    }

    private void SetAuctioneerImage()
    {
        auctioneerImage.sprite = GUI_Shop.instance.GetSelectedLevel().face;
    }

    private void SetInfo()
    {
        // The unlocked panel is chosen once the unlocked item count reaches
        // ITEMS_TO_COMPLETE_GALLERY.
        if(GUI_Gallery.instance.GetUnlockedItemsCount()>=GUI_Gallery.ITEMS_TO_COMPLETE_GALLERY)
        {
            lockedInfo.SetActive(false);
            unlockedInfo.SetActive(true);
        }else
        {
            lockedInfo.SetActive(true);
            unlockedInfo.SetActive(false);
        }
    }
    
	public void CloseWelcome()
    {
        GUIs.instance.Get("Gallery Popup Welcome").SetActive(false);
    }
}
