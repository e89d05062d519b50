/*
 * Shows the box-opening canvas for a given box kind. It sets the box and cap sprites, tells
 * OpenBox which kind was chosen, and blocks throwing on the bottle if one is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadOpenBoxCanvas : MonoBehaviour
{

    [SerializeField] private GameObject openBoxCanvas;
    [SerializeField] private Image boxImage;
    [SerializeField] private Image boxCapImage;
    [SerializeField] private OpenBox openBoxManager;
    [SerializeField] private ThrowBottle bottle;
    /// <summary>
    /// Some kinds share art: caja_amarilla and caja_periodica use sprite 0, and caja_diaria and
    /// caja_roja use sprite 2.
    /// </summary>
    public enum boxes
    {
        caja_amarilla,
        caja_azul,
        caja_diaria,
        caja_negra,
        caja_periodica,
        caja_roja,
        caja_verde,

    }
    /// <summary>
    /// Both arrays need at least five entries, indexed 0 to 4 by the Set methods below.
    /// </summary>
    [SerializeField] private Sprite[] boxesImages;
    [SerializeField] private Sprite[] boxesCaps;

    public void LoadCanvas(boxes box)
    {
        switch (box)
        {
            case boxes.caja_amarilla:
                SetCajaAmarilla(false);
                break;
            case boxes.caja_azul:
                SetCajaAzul();
                break;
            case boxes.caja_diaria:
                // The daily box uses the red art; the default flag keeps caja_diaria as the
                // selected kind.
                SetCajaRoja();
                break;
            case boxes.caja_negra:
                SetCajaNegra();
                break;
            case boxes.caja_periodica:
                SetCajaAmarilla();
                break;
            case boxes.caja_roja:
                SetCajaRoja(false);
                break;
            case boxes.caja_verde:
                SetCajaVerde();
                break;
        }
        openBoxCanvas.gameObject.SetActive(true);
        if (bottle)
        {
            // ThrowBottle ignores presses while this flag is set.
            bottle.BoxPanelOpen(true);
        }
    }


    private void SetCajaAmarilla(bool periodic = true)
    {
        boxImage.sprite = boxesImages[0];
        boxCapImage.sprite = boxesCaps[0];
        // The flag picks which of the two kinds sharing this art OpenBox receives.
        openBoxManager.boxSelected = periodic ? boxes.caja_periodica : boxes.caja_amarilla;
        
    }

    private void SetCajaAzul()
    {
        boxImage.sprite = boxesImages[1];
        boxCapImage.sprite = boxesCaps[1];
        openBoxManager.boxSelected = boxes.caja_azul;
    }

    private void SetCajaRoja(bool daily = true)
    {
        boxImage.sprite = boxesImages[2];
        boxCapImage.sprite = boxesCaps[2];
        openBoxManager.boxSelected = daily ? boxes.caja_diaria : boxes.caja_roja;
    }

    private void SetCajaVerde()
    {
        boxImage.sprite = boxesImages[3];
        boxCapImage.sprite = boxesCaps[3];
        openBoxManager.boxSelected = boxes.caja_verde;
    }

    private void SetCajaNegra()
    {
        boxImage.sprite = boxesImages[4];
        boxCapImage.sprite = boxesCaps[4];
        openBoxManager.boxSelected = boxes.caja_negra;
    }
}
