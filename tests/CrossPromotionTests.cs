/*
 * Serves a promotion file and fake images from a temporary folder named by WWW_ROOT, then checks
 * what the splash screen loads from them: interstitial and banner ids, the three promoted icons
 * and their links, the interstitial and the exit dialog. A file is a generic block of four lines
 * (switches, package names, images and ids), and further blocks may follow, each starting with an
 * app's package name. The tests expect the block naming com.example.bottleflip4 to replace the
 * generic values, and a missing or malformed file to leave the splash plain.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Facebook.Unity;
using UnityEngine;
using Xunit;

public class CrossPromotionTests : GameTest
{
    private const string Generic = "s_false-i_false-e_false\ncom.a.one-com.a.two-com.a.three\nbanner-icon1-icon2-icon3\ninter1-inter2/banner1-banner2\n";
    private const string OtherApp = "com.example.other\ns_true-i_true-e_true\ncom.b.one-com.b.two-com.b.three\nobanner-oicon1-oicon2-oicon3\nx/y\n";
    private const string OwnBlock = "com.example.bottleflip4\ns_true-i_true-e_true\ncom.mine.one-com.mine.two-com.mine.three\nmybanner-myicon1-myicon2-myicon3\nminter1/mban1-mban2-mban3\n";

    /// <summary>The promotion server and its image server, as a folder that WWW_ROOT names.</summary>
    private static void Serve(string promotion)
    {
        // The folder is wiped first so that files from an earlier call, such as an old
        // promotion2.txt, cannot carry over.
        string root = Path.Combine(Path.GetTempPath(), "bottle-game-tests", "www");
        if (Directory.Exists(root))
        {
            Directory.Delete(root, true);
        }
        Directory.CreateDirectory(Path.Combine(root, "config.adhost.example"));
        Directory.CreateDirectory(Path.Combine(root, "images.adhost.example"));
        File.WriteAllText(Path.Combine(root, "config.adhost.example", "promotion2.txt"), promotion);
        // Each set's size is its banner width, and icon i gets size + i, so a loaded texture shows
        // where it came from. For example, the own block's myicon2 is 42 wide, the generic icon1
        // is 11, and the other app's icons are 21 to 23.
        foreach ((string prefix, int size) in new[] { ("", 10), ("o", 20), ("my", 40) })
        {
            Image(root, prefix + "banner.jpg", size);
            for (int i = 1; i <= 3; i++)
            {
                Image(root, prefix + "icon" + i + ".png", size + i);
            }
        }
        Environment.SetEnvironmentVariable("WWW_ROOT", root);
    }

    /// <summary>
    /// An image header of the given width: a PNG as wide as it is high, or for a .jpg a JPEG (a
    /// segment, then its frame header) half as high.
    /// </summary>
    private static void Image(string root, string name, int size)
    {
        byte[] header;
        if (name.EndsWith(".jpg"))
        {
            // Only the low byte of each dimension is written, so sizes must stay under 256. The
            // height is size / 2, for example 20 for the 40-wide mybanner.jpg.
            header = new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 0, 4, 0, 0, 0xFF, 0xC0, 0, 11, 8, 0, (byte)(size / 2), 0, (byte)size, 1, 1, 0x11, 0 };
        }
        else
        {
            header = new byte[] { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, 0, 0, 0, 0, 0 };
            // PNG stores width and height big-endian at bytes 16 and 20; reversing BitConverter's
            // bytes gives that order on a little-endian machine.
            BitConverter.GetBytes(size).Reverse().ToArray().CopyTo(header, 16);
            BitConverter.GetBytes(size).Reverse().ToArray().CopyTo(header, 20);
        }
        File.WriteAllBytes(Path.Combine(root, "images.adhost.example", name), header);
    }

    private static int Width(SpriteRenderer icon)
    {
        return icon.sprite.texture.width;
    }

    [Fact]
    public void SplashTakesItsOwnBlockOpensTheInterstitialOnceAndShowsTheIcons()
    {
        Serve(Generic + OtherApp + OwnBlock);
        Do("wait 0.5");
        Assert.Equal("InterstitialScene", Scene);
        GlobalStateData gsd = GlobalStateData.Instance;
        // The own block's last line, minter1/mban1-mban2-mban3, gives one interstitial id before
        // the slash and three banner ids after it, in place of the generic
        // inter1-inter2/banner1-banner2.
        Assert.Equal((1, "minter1", 3, "mban3"), (gsd.inters, gsd.inters_str[0], gsd.banners, gsd.banners_str[2]));
        Assert.Equal((1, 3), (PlayerPrefs.GetInt("interstitial_Length"), PlayerPrefs.GetInt("banner_Length")));
        Assert.Equal(gsd.inters_str, AdsManager.Instance.inters_str);
        Assert.Equal(gsd.banners_str, AdsManager.Instance.banners_str);

        Do("click Close", "wait 1");
        Assert.Equal("SplashScene", Scene);
        LoadCrossadSystem cross = Find("CrossAd").GetComponent<LoadCrossadSystem>();
        // Widths 41 to 43 show that the icons came from the own block's myicon files, not from the
        // generic or the other app's images.
        Assert.Equal(new[] { 41, 42, 43 }, new[] { cross.icon1, cross.icon2, cross.icon3 }.Select(Width));
        Assert.Equal(42, cross.eIcon2.sprite.texture.width);
        Assert.Equal("market://details?id=com.mine.three", cross.eIcon3.GetComponent<WebLauncher>().URL);
        Do("click Icon2");
        Assert.Contains("OpenURL: market://details?id=com.mine.two", output.ToString());
    }

    [Fact]
    public void PromotedInterstitialShowsItsOwnBannerAndGoesBackToTheSplash()
    {
        Serve(Generic + OtherApp + OwnBlock);
        Do("wait 0.5");
        Texture2D banner = Find("Interstitial").GetComponent<SpriteRenderer>().sprite.texture;
        Assert.Equal((40, 20), (banner.width, banner.height));
        Do("click Interstitial");
        Assert.Contains("OpenURL: market://details?id=com.mine.one", output.ToString());
        Do("key Escape", "wait 1");
        Assert.Equal("SplashScene", Scene);
    }

    [Fact]
    public void ExitDialogOpensOnEscapeAndQuitsOnYes()
    {
        // Keeps the last three lines of Generic but swaps its switch line for one with only the
        // exit switch on.
        Serve("s_false-i_false-e_true\n" + Generic.Substring(Generic.IndexOf('\n') + 1));
        Do("wait 0.5", "key Escape");
        Assert.Null(Find("Play"));
        Assert.NotNull(Find("ExitDialogWithIcons"));
        Do("click ExitNo");
        Assert.Null(Find("ExitDialogWithIcons"));
        Assert.NotNull(Find("Play"));
        Do("key Escape", "click ExitYes");
        Assert.True(Host.HasQuit);
    }

    [Fact]
    public void TheFirstSwitchShowsTheSplashIconsAndTheSecondOpensTheInterstitial()
    {
        string rest = Generic.Substring(Generic.IndexOf('\n') + 1);
        Serve("s_true-i_false-e_false\n" + rest);
        Do("wait 0.5");
        Assert.Equal("SplashScene", Scene);
        Assert.Equal(11, Width(Find("CrossAd").GetComponent<LoadCrossadSystem>().icon1));

        // Serve rewrites the folder, so after the restart only the interstitial switch is on.
        Serve("s_false-i_true-e_false\n" + rest);
        Player.Start();
        Do("wait 0.5");
        Assert.Equal("InterstitialScene", Scene);
    }

    [Fact]
    public void WithoutAPromotionFileTheSplashGoesOnPlain()
    {
        // The first pass runs without this test calling Serve. The second serves a folder, then
        // deletes promotion2.txt before restarting. Both passes must leave the splash plain.
        foreach (bool folder in new[] { false, true })
        {
            if (folder)
            {
                Serve("");
                File.Delete(Path.Combine(Environment.GetEnvironmentVariable("WWW_ROOT"), "config.adhost.example", "promotion2.txt"));
                Player.Start();
            }
            Do("wait 1", "key Escape");
            Assert.Equal("SplashScene", Scene);
            Assert.NotNull(Find("Play"));
            Assert.Null(Find("ExitDialogWithIcons"));
            Assert.Null(Find("Icon1").GetComponent<SpriteRenderer>().sprite);
            Assert.Equal(0, PlayerPrefs.GetInt("interstitial_Length"));
            Assert.Empty(AdsManager.Instance.inters_str);
        }
    }

    [Fact]
    public void ALineWithTheWrongNumberOfPartsTurnsItsSettingsOff()
    {
        // Each line is short of parts: two switches where Generic has three, two package names,
        // two images instead of four, and no slash in the id line.
        Serve("s_true-i_true\ncom.a.one-com.a.two\nbanner-icon1\ninter1-inter2\n");
        Do("wait 1", "key Escape");
        Assert.Equal("SplashScene", Scene);
        Assert.Null(Find("ExitDialogWithIcons"));
        Assert.Null(Find("Icon1").GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(0, PlayerPrefs.GetInt("banner_Length"));
    }

    [Fact]
    public void FacebookIsInitialisedOnceAndItsObjectSurvives()
    {
        Play();
        Do("click Home", "wait 1");
        Assert.True(FB.IsInitialized);
        // Exactly one activation is logged even after going Home, so initialization is not
        // repeated.
        Assert.Single(Regex.Matches(output.ToString(), "Facebook: app activated"));
        Assert.NotNull(Find("Facebook"));
    }
}
