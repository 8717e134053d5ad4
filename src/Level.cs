/*
 * One auction level with a curtain, a trader and a pool of item objects shown one at a time.
 * ShowNextItem activates the item at nextItemNr, copies its sprite and animator onto the shadow
 * when one exists, records it as currentItem and then advances the index. Gallery games override
 * that index from the GalleryGameItemNr pref. Start picks the first index, and OnEnable hides the
 * gallery indicator and applies the gold curtain when the level's gallery pref is set.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;


public class Level : MonoBehaviour {

    public int nr;
    public Sprite chair;
    public Image curtain;
    public Trader trader;
    public Item currentItem;
    public Shadow shadow;

    public bool unlocked;
    public int price;
    public Sprite face;

    public int nextItemNr;
    public List<GameObject> itemsNew;

    public GalleryGameIndicator galleryIndicator;

    // Use this for initialization
    void Start () {
        RandomizeFirstItemNr();
    }

    void OnEnable()
    {
        galleryIndicator.gameObject.SetActive(false);

        CheckForGoldenCurtain();

    }

    private void CheckForGoldenCurtain()
    {
        if(ObscuredPrefs.GetBool("Gallery_"+nr))
        {
            // Only switches to gold; nothing here switches it back.
            curtain.sprite = Auctioneer.instance.goldCurtainSprite;
        }
        
    }

    public void ShowGalleryGameIndicator()
    {
        galleryIndicator.gameObject.SetActive(true);
    }

    public void CurtainDown()
    {
        curtain.gameObject.SetActive(true);
        // Moves the curtain to local y 309 while keeping x and z, then hides every item.
        curtain.transform.localPosition = new Vector3(curtain.transform.localPosition.x,309,curtain.transform.localPosition.z);    
        HideAllItems();
    }

    private void RandomizeFirstItemNr()
    {
        // Level 1 always starts at item 0 while GamesPlayed is 3 or less; otherwise the start is
        // random over all items, since Range excludes Count.
        if (nr == 1 && ObscuredPrefs.GetInt("GamesPlayed")<=3)
        {
            nextItemNr = 0;
        }else
        {
            nextItemNr = UnityEngine.Random.Range(0, itemsNew.Count);
        }      

    }

    public void HideAllItems()
    {
        for (int i = 0; i < itemsNew.Count; i++)
        {
            itemsNew[i].SetActive(false);
        }

        if(shadow) //NEW LEVEL SYSTEM
        {
            shadow.item.sprite = null;
        }
    }

    public void ShowNextItem()
    {
        // Must run before indexing so a gallery game shows its stored item.
        HandleGalleryGame();

        itemsNew[nextItemNr].SetActive(true);

        if (shadow) //NEW LEVEL SYSTEM
        {
            // Needs an Image on the item to copy its sprite.
            shadow.item.sprite = itemsNew[nextItemNr].GetComponent<Image>().sprite;
            Animator anim = itemsNew[nextItemNr].GetComponent<Animator>();

            if (anim != null)
            {                
                shadow.item.GetComponent<Animator>().runtimeAnimatorController = anim.runtimeAnimatorController;
            }else
            {
                // Cleared so the previous item's animation does not carry over to the shadow.
                shadow.item.GetComponent<Animator>().runtimeAnimatorController = null;
            }
        }

        currentItem = itemsNew[nextItemNr].GetComponent<Item>();
        // Advanced by the Increment extension, with the last valid index as its limit.
        nextItemNr = nextItemNr.Increment(itemsNew.Count-1);

    }

    private void HandleGalleryGame()
    {
        if(Auctioneer.instance.isGalleryGame)
        {
            nextItemNr = ObscuredPrefs.GetInt("GalleryGameItemNr");
        }        
    }
}
