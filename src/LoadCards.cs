/*
 * Loads the saved item lists into ItemsController when this object wakes.
 */
using UnityEngine;

public class LoadCards : MonoBehaviour
{
    private void Awake()
    {
        ItemsController.LoadItems();
    }
}
