/*
 * Holds the player's owned items in three static lists indexed by item id and mirrors them to
 * PlayerPrefs as one JSON string. LoadItems must run before any getter or setter because it
 * creates the lists, and on first run it also writes default contents and starting coins. Every
 * setter saves the whole set at once, so storage matches memory after each change.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public static class ItemsController
{


    /// <summary>
    /// Card entries count copies found; table and background entries are 0 for not owned and 1 for
    /// owned.
    /// </summary>
    private static List<int> loadedCards;
    private static List<int> loadedTables;
    private static List<int> loadedBackgrounds;


    public static int CardSelected;
    public static int TableSelected;
    public static int BackgroundSelected;


    public static void LoadItems()
    {
        loadedCards = new List<int>();
        loadedTables = new List<int>();
        loadedBackgrounds = new List<int>();

        if (PlayerPrefsData.GetLoadItems() != string.Empty)
        {
            // Solo cargan datos locales, no resets.
            Items loadedItems = JsonUtility.FromJson<Items>(PlayerPrefsData.GetLoadItems());

            loadedCards = loadedItems.cardsFound;
            loadedTables = loadedItems.tablesBought;
            loadedBackgrounds = loadedItems.backgroundsBought;
        }
        else
        {
            // Primera vez: Crear objeto vacío
            Items newItems = new Items();

            // Inicialización de listas (Cartas, Mesas, Fondos)
            newItems.cardsFound = new List<int>(85);
            // The 85 card slots cover ids 0 to 84, the range OpenBox draws from (29 + 20 + 21 + 13
            // + 2); tables and backgrounds get 17 slots each.
            for (int i = 0; i < 85; i++) newItems.cardsFound.Add(0);
            newItems.tablesBought = new List<int>(17);
            for (int i = 0; i < 17; i++) newItems.tablesBought.Add(0);
            newItems.backgroundsBought = new List<int>(17);
            for (int i = 0; i < 17; i++) newItems.backgroundsBought.Add(0);

            loadedCards = newItems.cardsFound;
            loadedTables = newItems.tablesBought;
            loadedBackgrounds = newItems.backgroundsBought;

            // Guardar todo en base de datos local
            string itemsToSave = JsonUtility.ToJson(newItems);
            PlayerPrefsData.SaveLoadItems(itemsToSave);

            // Inicializar datos por defecto
            CoinsController.AddCoin(100);
            // These calls come after the lists are assigned because each one indexes into them and
            // calls Save, which overwrites the string saved just above.
            SetCard(15, 4);
            AddTable(0);
            AddBackground(0);
            PlayerPrefsData.SaveBottleData(15, "agua", 0f, 0f);
            PlayerPrefsData.SaveTable("mesa_01");
            PlayerPrefsData.SaveBackground("fondo_01");
        }
    }

    public static void AddCards(int index, int cards)
    {
        // An index outside the list throws ArgumentOutOfRangeException, and then nothing is saved.
        loadedCards[index] += cards;
        Save();
    }

    public static void SetCard(int index, int cards)
    {
        loadedCards[index] = cards;
        Save();
    }

    public static void AddTable(int index)
    {
        loadedTables[index] = 1;
        Save();
    }

    public static int GetTable(int index)
    {
        return loadedTables[index];
    }

    public static void AddBackground(int index)
    {
        loadedBackgrounds[index] = 1;
        Save();
    }

    public static int GetBackground(int index)
    {
        return loadedBackgrounds[index];
    }

    public static int GetCards(int index)
    {
        return loadedCards[index];
    }

    private static void Save()
    {
        var items = JsonUtility.ToJson(new Items()
        {
            cardsFound = loadedCards,
            tablesBought = loadedTables,
            backgroundsBought = loadedBackgrounds
        });

        // Writes the same key that PlayerPrefsData.SaveLoadItems and GetLoadItems use.
        PlayerPrefs.SetString("loadItems", items);
    }

}

[System.Serializable]
public class Items
{
    /// <summary>
    /// JsonUtility maps by field name, so renaming these fields stops saved data from filling them.
    /// </summary>
    [SerializeField]
    public List<int> cardsFound, tablesBought, backgroundsBought;
}
