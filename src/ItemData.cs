/*
 * Base for inventory entries, holding the id and name that other scripts save and compare, a
 * public unlocked flag that purchase and selection checks read, and the images for the locked and
 * selected states.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemData : MonoBehaviour
{
    [Header("Item Data")]
    [SerializeField] protected int id;
    [SerializeField] protected string _name;
    public bool BIsUnlocked;

    [Header("Lock Images")]
    [SerializeField] protected Image _lockedImage;

    [SerializeField] protected Image _unlockImage;
    [SerializeField] protected Image _selectImage;

    public void UnlockItem()
    {
        _lockedImage.gameObject.SetActive(false);
        _unlockImage.gameObject.SetActive(false);
        // Needs a Button on the same object, or GetComponent returns null and this line throws.
        GetComponent<Button>().interactable = true;
        BIsUnlocked = true;
    }

    public string GetName()
    {
        return _name;
    }

    public int GetId()
    {
        return id;
    }

    public void EnableSelection()
    {
        _selectImage.enabled = true;
    }

    public void DisableSelection()
    {
        _selectImage.enabled = false;
    }
}
