/*
 * Keeps a coin label in step with the balance stored in PlayerPrefsData; every change goes
 * straight to storage and the label is re-read each frame, so changes made through the static
 * AddCoin also show up.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinsController : MonoBehaviour
{
    [SerializeField] private Text _coinsText;

    private void Awake()
    {
        _coinsText.text = PlayerPrefsData.GetCoins().ToString();
    }

    private void Update()
    {
        _coinsText.text = PlayerPrefsData.GetCoins().ToString();
    }

    public void AddCoins(int coin)
    {
        var coins = GetCoins();
        coins += coin;

        PlayerPrefsData.SaveCoins(coins);
        _coinsText.text = PlayerPrefsData.GetCoins().ToString();
    }

    public void UseCoins(int coin)
    {
        // Nothing stops the balance going below zero, so callers such as BuyItem check it first.
        var coins = PlayerPrefsData.GetCoins() - coin;

        PlayerPrefsData.SaveCoins(coins);
        _coinsText.text = PlayerPrefsData.GetCoins().ToString();
    }

    public int GetCoins()
    {
        return PlayerPrefsData.GetCoins();
    }

    public static void AddCoin(int coin)
    {
        var coins = PlayerPrefsData.GetCoins() + coin;

        PlayerPrefsData.SaveCoins(coins);
    }
}
