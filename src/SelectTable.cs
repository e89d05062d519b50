/*
 * Saves the name of a tapped table if it is unlocked and moves the highlight to it, clearing every
 * listed table first.
 */
using UnityEngine;

public class SelectTable : MonoBehaviour
{
    [SerializeField] private PriceItemData [] _tables;

    public void Select(PriceItemData item)
    {
        if (!item.BIsUnlocked) return;
        PlayerPrefsData.SaveTable(item.GetName());

        foreach (var table in _tables)
        {
            table.DisableSelection();
        }

        item.EnableSelection();
    }
}
