/*
 * Plays the game scene through the base class's command helpers and checks scoring, the coin
 * ladder, the best score, the rewarded video after a fall, refused throws, the one-time rating
 * prompt, scene changes and the win animation. Each test starts from an empty save, so coins begin
 * at 100 and the score at 0.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameSceneTests : GameTest
{
    private static Rigidbody2D Body
    {
        get { return Find("Bottle").GetComponent<Rigidbody2D>(); }
    }

    [Fact]
    public void StandingThrowScoresPaysTheLadderAndKeepsTheBest()
    {
        Play();
        Do("click Bottle", "wait 1.5");
        Assert.Equal("1", Text("ScoreText"));
        Assert.Equal(105, Coins);
        Assert.Equal("Best: 1", Text("BestText"));
        Assert.Equal("1/10", Text("DailyText"));
        // The win animation is on screen 1.5 s after the throw and is hidden again two seconds
        // later.
        Assert.True(Find("Gifs").GetComponent<Canvas>().enabled);
        Assert.True(SoundsManager.Instance.IsPlaying());
        Do("wait 2");
        Assert.False(Find("Gifs").GetComponent<Canvas>().enabled);

        ThrowStanding();
        ThrowStanding();
        ThrowStanding();
        // Scores 2, 3 and 4 add 10, 20 and 30 to the 105 left after score 1, which paid 5 over the
        // starting 100.
        Assert.Equal(105 + 10 + 20 + 30, Coins);
        ThrowStanding();
        // Score 5 pays 30 again, the same as score 4: 165 + 30 = 195.
        Assert.Equal(195, Coins);

        // A restart keeps the save, so the best of 5 survives while the new round's score starts
        // at 0.
        Player.Start();
        Play();
        Assert.Equal("Best: 5", Text("BestText"));
        Assert.Equal("0", Text("ScoreText"));
    }

    [Fact]
    public void FallenThrowOffersTheVideoThatKeepsTheScore()
    {
        Play();
        ThrowFalling();
        // A fall at score 0 offers no video; after one standing throw the same fall opens it.
        Assert.Null(Find("RewardedWindow"));

        ThrowStanding();
        ThrowFalling();
        Assert.NotNull(Find("RewardedWindow"));
        Do("click Bottle");
        Assert.True(Body.IsSleeping());

        Do("click WatchVideo", "wait 0.5");
        Assert.Null(Find("RewardedWindow"));
        Assert.Equal("1", Text("ScoreText"));

        ThrowFalling();
        Do("click NoThanks", "wait 0.1");
        Assert.Null(Find("RewardedWindow"));
        Assert.Equal("0", Text("ScoreText"));
        ThrowStanding();
        Assert.Equal("1", Text("ScoreText"));
    }

    [Fact]
    public void ThrowsAreRefusedWhileASoundPlaysOrTheBottleIsInTheAir()
    {
        Play();
        Do("click Bottle", "wait 0.3");
        float rising = Body.velocity.y;
        // A second tap in mid-air adds no lift: the upward speed keeps dropping below the value
        // read 0.3 s in.
        Do("click Bottle");
        Assert.True(Body.velocity.y < rising);
        Do("wait 1.2");
        Assert.Equal("1", Text("ScoreText"));
        // At 1.5 s the win sound is still playing, so this tap is refused as well.
        Do("click Bottle");
        Assert.True(Body.IsSleeping());
        Do("wait 2.5");
        ThrowStanding();
        Assert.Equal("2", Text("ScoreText"));
    }

    [Fact]
    public void RatingPromptOpensOnceEverAtTwo()
    {
        Play();
        ThrowStanding();
        Assert.Null(Find("RatingWindow"));
        ThrowStanding();
        Assert.NotNull(Find("RatingWindow"));
        Do("click RateYes");
        Assert.Contains("OpenURL: market://details?id=com.example.bottleflip4", output.ToString());
        Assert.Null(Find("RatingWindow"));

        // The save remembers that the prompt was shown, so reaching 2 again after a restart opens
        // nothing.
        Player.Start();
        Play();
        ThrowStanding();
        ThrowStanding();
        Assert.Null(Find("RatingWindow"));
    }

    [Fact]
    public void RatingNoShowsTheInterstitial()
    {
        Play();
        ThrowStanding();
        ThrowStanding();
        Do("click RateNo");
        Assert.True(AdController.InterstitialShown);
        Assert.Null(Find("RatingWindow"));
    }

    [Fact]
    public void PlayFadesLoadsAndEscapeOrHomeGoBack()
    {
        Do("wait 0.5", "click Play", "wait 0.05");
        Assert.NotNull(Find("Fade"));
        Assert.EndsWith("%", Text("LoadText"));
        Do("wait 1");
        Assert.Equal("GameScene", Scene);
        Assert.Equal("SplashScene", PlayerPrefsData.GetPreviousScene());

        Do("wait 0.5", "key Escape", "wait 1");
        Assert.Equal("SplashScene", Scene);
        Assert.Equal("GameScene", PlayerPrefsData.GetPreviousScene());

        Play();
        Do("click Home", "wait 1");
        Assert.Equal("SplashScene", Scene);
    }

    [Fact]
    public void WinGifIsDrawnFromAllEightClips()
    {
        Play();
        RawImage gif = Find("Gifs").GetComponent<RawImage>();
        var clips = Enumerable.Range(0, 300).Select(_ =>
        {
            GifsController.Instance.PlayGif();
            // The clip is the part of the texture name before the first underscore; 300 draws must
            // turn up all 8.
            return gif.texture.name.Split('_')[0];
        }).Distinct();
        Assert.Equal(8, clips.Count());
    }
}
