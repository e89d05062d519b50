/*
 * Runs the box-opening sequence: the first Open picks odds and a reward count for the chosen box,
 * then tweens the cap off; when the cap lands, each reveal rolls a rarity tier, adds one card to
 * ItemsController and animates its sprite. A tween callback sets IsNextReady, and only then does
 * the next Open advance, so taps during an animation are ignored. After the last reward everything
 * resets, the canvas hides and the bottle, if assigned, is told the panel closed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class OpenBox : MonoBehaviour
{
    [SerializeField] private Image boxCap;
    [SerializeField] private Text openText;
    [SerializeField] private Text counterText;
    [SerializeField] private Image counterImage;
    [SerializeField] private GameObject canvas;
    public LoadOpenBoxCanvas.boxes boxSelected;

    //Odds (%)
    private int classicOdds, crazyOdds, weirdOdds, legendOdds, luxuryOdds;

    //Rewards
    private int rewards, currentReward;
    /// <summary>
    /// Card counts per tier; card ids are laid out in tier order, so the offsets used in ShowReward
    /// are running sums: 0, 29, 49, 70, 83.
    /// </summary>
    private const int classicQty = 29;
    private const int crazyQty = 20;
    private const int weirdQty = 21;
    private const int legendQty = 13;
    private const int luxuryQty = 2;

    //Flags
    private bool IsOpen, IsNextReady;

    private int globalReward = 0;

    //Rewards
    [Header("Rewards")]
    [SerializeField] private Image RewardImg;
    [SerializeField] private Image SunImg;

    //Positions
    [Header("Positions")]
    [SerializeField] private GameObject boxCapInitialPosition;
    [SerializeField] private GameObject boxCapFinalPosition;
    [SerializeField] private GameObject RewardFinalPos;
    [SerializeField] private GameObject RewardInitialPos;

    //Card Sprites
    [Header("Cards")]
    [SerializeField] private Sprite[] classicSprites;
    [SerializeField] private Sprite[] weirdSprites;
    [SerializeField] private Sprite[] crazySprites;
    [SerializeField] private Sprite[] legendSprites;
    [SerializeField] private Sprite[] luxurySprites;
    Quaternion finalRot;

    //Throw Bottle
    [Header("BottleRef")]
    [SerializeField]
    private ThrowBottle bottle;

    public void Open()
    {
        if (!IsOpen)
        {
            IsOpen = true;
            openText.gameObject.SetActive(false);
            SetOdds();
            counterImage.gameObject.SetActive(true);
            counterText.text = rewards.ToString();
            MoveCap();
        }
        else
        {
            if (IsNextReady)
            {
                CheckNextReward();
            }
        }
    }

    private void SetOdds()
    {
        RewardImg.transform.Rotate(Vector3.forward, 7);
        finalRot = RewardImg.transform.rotation;
        RewardImg.transform.Rotate(Vector3.forward, -7);

        // caja_amarilla and caja_periodica share one odds table, as do caja_diaria and caja_roja.
        switch (boxSelected)
        {
            case LoadOpenBoxCanvas.boxes.caja_amarilla:
                SetAmarillaOdds();

                break;
            case LoadOpenBoxCanvas.boxes.caja_periodica:
                SetAmarillaOdds();

                break;
            case LoadOpenBoxCanvas.boxes.caja_diaria:
                SetRojaOdds();
                break;

            case LoadOpenBoxCanvas.boxes.caja_roja:
                SetRojaOdds();
                break;

            case LoadOpenBoxCanvas.boxes.caja_verde:
                SetVerdeOdds();

                break;
            case LoadOpenBoxCanvas.boxes.caja_azul:
                SetAzulOdds();

                break;
            case LoadOpenBoxCanvas.boxes.caja_negra:
                SetNegraOdds();

                break;

        }
    }

    private void SetRewards(int min, int mid, int max)
    {
        // Range with ints excludes the top, so the roll is 1 to 100: 1–50 gives min (50%), 51–80
        // gives mid (30%) and 81–100 gives max (20%); with SetRewards(4, 5, 6) a roll of 65 gives
        // 5.
        var randomOdds = UnityEngine.Random.Range(1, 101);

        if (randomOdds <= 50) rewards = min;
        else if (randomOdds <= 80) rewards = mid;
        else rewards = max;
    }

    /// <summary>
    /// The five tier percentages add up to 100, so every roll picks a tier.
    /// </summary>
    private void SetAmarillaOdds()
    {
        SetRewards(2, 3, 4);

        classicOdds = 75;
        crazyOdds = 20;
        weirdOdds = 5;
        legendOdds = 0;
        luxuryOdds = 0;
    }

    private void SetRojaOdds()
    {
        SetRewards(4, 5, 6);

        classicOdds = 0;
        crazyOdds = 75;
        weirdOdds = 20;
        legendOdds = 5;
        luxuryOdds = 0;
    }

    private void SetVerdeOdds()
    {
        SetRewards(6, 7, 8);

        classicOdds = 0;
        crazyOdds = 0;
        weirdOdds = 75;
        legendOdds = 20;
        luxuryOdds = 5;
    }

    private void SetAzulOdds()
    {
        SetRewards(10, 11, 12);

        classicOdds = 0;
        crazyOdds = 0;
        weirdOdds = 0;
        legendOdds = 85;
        luxuryOdds = 15;
    }

    private void SetNegraOdds()
    {
        SetRewards(10, 11, 12);

        classicOdds = 1;
        crazyOdds = 0;
        weirdOdds = 0;
        legendOdds = 0;
        luxuryOdds = 99;
    }

    private void MoveCap()
    {
        // The reward appears only after the 0.5 s cap move finishes, while the 0.25 s rotation
        // runs alongside it.
        LeanTween.move(boxCap.gameObject, boxCapFinalPosition.transform.position, 0.5f).setOnComplete(() => {

            ShowReward(RewardImg, RewardFinalPos);

        });
        LeanTween.rotate(boxCap.rectTransform, -26, 0.25f);

    }

    private void ShowReward(Image RewardImage, GameObject RewardPosition)
    {
        // Counting before the label update makes the label show the rewards still to come: with 3
        // rewards, the first reveal shows 2.
        currentReward++;
        counterText.text = (rewards - currentReward).ToString();
        int random = UnityEngine.Random.Range(1, 101);

        // Tiers are tested against running sums of the odds, e.g. with caja_roja a roll of 90
        // fails 0 and 75 but meets 95, so it picks the weird tier.
        if (random <= classicOdds)
        {
            random = FindReward(classicQty, 0);
            // FindReward returns 1 to qty, so each sprite array needs at least qty entries, in
            // card order.
            RewardImage.sprite = classicSprites[random - 1];
        }
        else if (random <= classicOdds + crazyOdds)
        {
            random = FindReward(crazyQty, classicQty);
            RewardImage.sprite = crazySprites[random - 1];
        }
        else if (random <= classicOdds + crazyOdds + weirdOdds)
        {
            random = FindReward(weirdQty, 49);
            RewardImage.sprite = weirdSprites[random - 1];
        }
        else if (random <= classicOdds + crazyOdds + weirdOdds + legendOdds)
        {
            random = FindReward(legendQty, 70);
            RewardImage.sprite = legendSprites[random - 1];
        }
        else if (random <= classicOdds + crazyOdds + weirdOdds + legendOdds + luxuryOdds)
        {
            random = FindReward(luxuryQty, 83);
            RewardImage.sprite = luxurySprites[random - 1];
        }

        ShowRewardContinue(RewardImage, RewardPosition);
    }


    private void ShowRewardContinue(Image RewardImage, GameObject RewardPosition)
    {
        // Only the sun's move has a completion callback; all five tweens last 0.25 s, so
        // IsNextReady turns on as they finish.
        LeanTween.move(SunImg.gameObject, RewardPosition.transform.position, 0.25f).setOnComplete(SetNextReady);
        LeanTween.move(RewardImg.gameObject, RewardPosition.transform.position, 0.25f);
        LeanTween.scale(SunImg.rectTransform, Vector3.one * 2.35f, 0.25f);
        LeanTween.scale(RewardImg.rectTransform, Vector3.one * 2f, 0.25f);
        LeanTween.rotate(RewardImage.rectTransform, 7, 0.25f);
    }


    private int FindReward(int qty, int minId)
    {
        // The roll is 1 to qty and the card id is roll - 1 + minId, so for the weird tier (21, 49)
        // a roll of 21 adds to card 69, the last weird id.
        var random = UnityEngine.Random.Range(1, qty + 1);

        // The count is saved at once, so each revealed card is stored before its animation plays.
        ItemsController.AddCards(random - 1 + minId, 1);

        return random;
    }


    private void CheckNextReward()
    {
        // Cleared first so further taps do nothing until the next reveal's tween completes; after
        // the final reward it stays false through ResetAll.
        IsNextReady = false;
        ResetRewardPosition();
        if (currentReward < rewards)
        {
            ShowReward(RewardImg, RewardFinalPos);
        }
        else
        {
            ResetAll();
        }
    }

    private void SetNextReady()
    {
        IsNextReady = true;
    }

    private void ResetRewardPosition()
    {
        // Zero scale hides both images until ShowRewardContinue scales them up again.
        SunImg.rectTransform.localScale = Vector3.zero;
        RewardImg.rectTransform.localScale = Vector3.zero;
        SunImg.transform.position = RewardInitialPos.transform.position;
        RewardImg.transform.position = RewardInitialPos.transform.position;
        RewardImg.transform.Rotate(Vector3.forward, -7);


    }

    private void ResetAll()
    {
        // Clearing IsOpen and currentReward lets the next Open start a fresh box with new odds.
        IsOpen = false;
        IsNextReady = false;
        RewardImg.transform.localScale = Vector3.zero;
        boxCap.transform.position = boxCapInitialPosition.transform.position;
        LeanTween.rotate(boxCap.rectTransform, 26, 0.01f);
        openText.gameObject.SetActive(true);
        canvas.SetActive(false);
        counterImage.gameObject.SetActive(false);
        currentReward = 0;
        // With no bottle assigned, the reset simply skips this notice.
        if (bottle)
        {
            bottle.BoxPanelOpen(false);
        }

    }
}
