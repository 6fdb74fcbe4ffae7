/*
 * Switches one collection entry between a locked and an unlocked look: locking disables its
 * Button, tints the preview black and shows the lock image, and unlocking reverses all three.
 */
using UnityEngine;
using UnityEngine.UI;

public class CollectionItem : MonoBehaviour {
    public string itenID;
    public Image preview;
    public GameObject hightline;
    public GameObject lockImage;

    public void LockItem()
    {
        GetComponent<Button>().interactable = false;        
        preview.color = Color.black;
        lockImage.SetActive(true);
    }

    public void UnlockItem()
    {
        GetComponent<Button>().interactable = true;
        preview.color = Color.white;
        lockImage.SetActive(false);

    }
}
