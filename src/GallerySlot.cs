/*
 * Holds an Item reference set in the editor; no logic.
 */
using UnityEngine;

public class GallerySlot : MonoBehaviour {

    public Item item;

}
