/*
 * Shows one bottle card in the inventory: on Awake it marks itself if it is the saved bottle,
 * reads how many copies ItemsController holds for its id, shows that count against the number
 * needed, and unlocks once enough are collected.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardData : ItemData
{
    [Header("Bottle Data")]
    [Range(0, 5)] [SerializeField] private int rarity;
    [SerializeField] private float _baseForce;
    [SerializeField] private float _baseTorque;

    [Header("Lock Text")]
    [SerializeField]  private Text _unlockText;

    private int current;
    [SerializeField] private int neededCards;

    private void Awake()
    {
        CheckSelected();
        // ItemsController.LoadItems must have run first, or the card list is null and this throws.
        current = ItemsController.GetCards(id);
        // Id 15 keeps its inspector force and torque; every other id derives them, e.g. id 20
        // gives 3000 + 100 = 3100 force and 800 + 25 = 825 torque.
        if (id != 15)
        {
            _baseForce = 3000 + 5 * id;
            _baseTorque = 800 + 1.25f * id;
        }

        _unlockText.text = current + "/" + neededCards;

        if (current >= neededCards)
        {
            UnlockItem();
        }
        
    }

    public void SelectBottle()
    {
        PlayerPrefsData.SaveBottleData(id, _name, _baseForce, _baseTorque);
    }

    public float GetBaseForce()
    {
        return _baseForce;
    }

    public float GetBaseTorque()
    {
        return _baseTorque;
    }

    private void CheckSelected()
    {
        if (PlayerPrefsData.GetBottleData().id == id)
        {
            EnableSelection();
        }
        else
        {
            DisableSelection();
        }
    }
}
