/*
 * Saves the name of a tapped background if it is unlocked and moves the highlight to it, clearing
 * the highlight from every listed background.
 */
using UnityEngine;

public class SelectBackground : MonoBehaviour
{
    [SerializeField] private PriceItemData [] _backgrounds;

    public void Select(PriceItemData item)
    {
        if (!item.BIsUnlocked) return;
        PlayerPrefsData.SaveBackground(item.GetName());

        foreach (var background in _backgrounds)
        {
            background.DisableSelection();
        }

        item.EnableSelection();
    }
}
