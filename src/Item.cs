/*
 * Plain data for an item: its gallery sprite, level number and id.
 */
using UnityEngine;

public class Item : MonoBehaviour {

    public Sprite gallerySprite;
    public int levelNr;
    public int id;

}
