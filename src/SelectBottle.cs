/*
 * Saves a tapped unlocked card's id, name, force and torque as the bottle, and moves the highlight
 * to it from every listed card.
 */
using UnityEngine;

public class SelectBottle : MonoBehaviour
{
    [SerializeField] private CardData [] _cards;

    public void Select(CardData card)
    {
        if (!card.BIsUnlocked) return;
        PlayerPrefsData.SaveBottleData(card.GetId(),card.GetName(), card.GetBaseForce(), card.GetBaseTorque());

        foreach (var card1 in _cards)
        {
            card1.DisableSelection();
        }

        card.EnableSelection();
    }
}
