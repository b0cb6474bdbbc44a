/*
 * Checks screen layout and options through text commands sent by Run: the sound toggle and how it
 * carries across a restart, the quit window, portrait and landscape switching, scrolling credits,
 * quality chosen from system memory and per-letter spacing in Text vertices. Assertions read both
 * the output of the "screen" command and live Unity objects, such as GameManager fields,
 * RectTransform offsets and AudioListener state.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LayoutTests : GameTest
{
    /// <summary>
    /// Counts every log line for a played click sound, so a test can compare the count before and
    /// after a series of UI actions.
    /// </summary>
    static int Clicks()
    {
        return Host.Log.Count(l => l == "AudioSource: play click");
    }

    /// <summary>
    /// Reads the x of the vertex at glyph times six, which is the first vertex of that glyph when
    /// each character takes six entries in the Text's vertex list.
    /// </summary>
    static float X(string name, int glyph)
    {
        return Host.Find(name).GetComponent<Text>().vertices[glyph * 6].position.x;
    }

    [Fact]
    public void OptionsShowTheKeptSoundAndItsToggleHoldsInTheNextRun()
    {
        NewGame();
        Assert.Contains("SoundButton: Sound On", Run("click OptionsButton", "screen"));
        Assert.Contains("Video1: THE TAPPER", Run("click BoostButton", "screen"));
        Assert.DoesNotContain("Video1", Run("click CloseBoosts", "screen"));

        // Muting and then tapping must log a muted click rather than a played one.
        Run("click OptionsButton", "click SoundButton", "click Clicker:0");
        Assert.True(AudioListener.pause);
        Assert.True(Logged("AudioSource: muted click"));
        Restart();
        Assert.True(AudioListener.pause);
        // Clearing the pause by hand and waiting one second shows that the kept setting is applied
        // again, with volume 0 as well as the pause.
        AudioListener.pause = false;
        Run("wait 1");
        Assert.True(AudioListener.pause);
        Assert.Equal(0f, AudioListener.volume);
        Assert.Contains("SoundButton: Sound Off", Run("click OptionsButton", "screen"));
        Assert.Contains("SoundButton: Sound On", Run("click SoundButton", "screen"));
        Assert.False(AudioListener.pause);
        Assert.Equal(1f, AudioListener.volume);
    }

    [Fact]
    public void RotatingSwitchesCamerasCanvasesAndNetworksAndPanelsAreSizedAtStart()
    {
        NewGame();
        GameManager gm = GameManager.Instance;
        // In landscape the grid spacing and the banner insets match 373.33 to two decimals, while
        // the integer padding reads 373.
        Assert.Equal(373.33f, Host.Find("Networks").GetComponent<GridLayoutGroup>().spacing.x, 2);
        Assert.Equal(373, Host.Find("Networks").GetComponent<GridLayoutGroup>().padding.left);
        RectTransform banner = (RectTransform)Host.Find("Banner").transform;
        Assert.Equal(373.33f, banner.offsetMin.x, 2);
        Assert.Equal(-373.33f, banner.offsetMax.x, 2);
        Assert.Equal(-96f, ((RectTransform)Host.Find("WallPanel").transform).offsetMax.x, 2);
        Assert.Equal(685f, ((RectTransform)Host.Find("WallPanel", 1).transform).offsetMin.y);

        Assert.Contains("OptionsButtonP: Options", Run("rotate portrait", "screen"));
        // In portrait the landscape QuitButton is inactive, so Run returns this message instead of
        // clicking it.
        Assert.Equal("no active object QuitButton", Run("click QuitButton"));
        Assert.True(gm.cameraPortrait.gameObject.activeSelf && !gm.cameraLandscape.gameObject.activeSelf);
        Assert.False(gm.canvasLandscape.GetComponent<Canvas>().enabled);
        // Rotating moves every network under the portrait content root and doubles its scale;
        // rotating back restores the landscape root and a scale of one.
        Assert.All(gm.socialNetworkList, n => Assert.Equal(gm.portraitContentRoot, n.parent));
        Assert.Equal(Vector3.one * 2f, Network(0).transform.localScale);
        // The shared followersIcon and GlowAnimator fields are rebound to the object of the
        // current orientation.
        Assert.Same(gm.followersIconPortrait, gm.followersIcon);
        Assert.Same(gm.GlowAnimatorPortrait, gm.GlowAnimator);

        Assert.DoesNotContain("OptionsButtonP", Run("rotate landscape", "screen"));
        Assert.True(gm.cameraLandscape.gameObject.activeSelf && !gm.canvasPortrait.GetComponent<Canvas>().enabled);
        Assert.Equal(gm.landscapeContentRoot, Network(0).transform.parent);
        Assert.Equal(Vector3.one, Network(0).transform.localScale);
        Assert.Same(gm.followersIconLandscape, gm.followersIcon);
        Assert.Same(gm.GlowAnimatorLandscape, gm.GlowAnimator);
    }

    [Fact]
    public void QuitWindowOpensAndClosesWithAClickAndItsButtonQuitsAndSaves()
    {
        NewGame();
        int clicks = Clicks();
        Assert.Contains("QuitYes: Yes", Run("key Escape", "screen"));
        Assert.DoesNotContain("QuitYes", Run("key Escape", "screen"));
        Assert.Contains("QuitYes", Run("click QuitButton", "screen"));
        Assert.DoesNotContain("QuitYes", Run("click QuitNo", "screen"));
        // Each of the four open or close actions (Escape twice, QuitButton, QuitNo) adds exactly
        // one click sound.
        Assert.Equal(clicks + 4, Clicks());

        Run("click Clicker:0", "click QuitButton", "click QuitYes");
        Assert.True(Player.Ended);
        Restart();
        Run("wait 1");
        // The single tap made before quitting comes back after the restart, so QuitYes saved
        // before the player ended.
        Assert.Equal(1, Network(0).currentClicksToGenerateFollowers);
    }

    [Fact]
    public void CreditStripsScrollAtTheirSpeedAndLeapfrog()
    {
        NewGame();
        Run("click OptionsButton");
        RectTransform first = (RectTransform)Host.Find("Credits1").transform, second = (RectTransform)Host.Find("Credits2").transform;
        float start = first.anchoredPosition.x, time = Time.time;
        Run("wait 3");
        // The first strip moves left at 100 units per second of game time, and the second keeps
        // 900 units to its right.
        Assert.Equal(start - 100f * (Time.time - time), first.anchoredPosition.x, 1);
        Assert.Equal(first.anchoredPosition.x + 900f, second.anchoredPosition.x, 1);

        Run("wait 5.1");
        // About 8.1 s in, the strips have swapped order: the first now lies 900 to 904 units right
        // of the second, which is still at positive x.
        Assert.InRange(first.anchoredPosition.x - second.anchoredPosition.x, 900f, 904f);
        Assert.True(second.anchoredPosition.x > 0f);
    }

    [Fact]
    public void QualityStaysWithThisMachinesMemoryAndDropsWithLittle()
    {
        // With the test machine's memory the starting level 5 is kept; reloading the scene with
        // 512 MB drops it to 0.
        Assert.Equal(5, QualitySettings.GetQualityLevel());

        SystemInfo.systemMemorySize = 512;
        SceneManager.LoadScene(0);
        Run("wait 0.1");
        Assert.Equal(0, QualitySettings.GetQualityLevel());
    }

    [Fact]
    public void QualityBetweenOneAndOneAndAHalfGigabytesIsOneAndNeverRaised()
    {
        // Each case is memory in MB, the level before loading and the expected level: 1024 lowers
        // 5 to 1, 1536 keeps 5, and 1200 leaves 0 at 0, so the level is only ever lowered.
        foreach (var c in new[] { (1024, 5, 1), (1536, 5, 5), (1200, 0, 0) })
        {
            SystemInfo.systemMemorySize = c.Item1;
            QualitySettings.SetQualityLevel(c.Item2);
            SceneManager.LoadScene(0);
            Run("wait 0.1");
            Assert.Equal(c.Item3, QualitySettings.GetQualityLevel());
        }
    }

    [Fact]
    public void TheBannerNameHasItsLettersSpreadBySpacing()
    {
        NewGame("Ann");
        Assert.Equal(0f, X("PlayerName", 0), 3);
        // Each glyph advances 7 units and spacing adds 1.12 per preceding letter, so the second
        // "n" sits at 2 × 7 + 2 × 1.12 = 16.24.
        Assert.Equal(7f + 1.12f, X("PlayerName", 1), 3);
        Assert.Equal(14f + 2.24f, X("PlayerName", 2), 3);
    }

    [Fact]
    public void SpacingFollowsAlignmentSkipsLineBreaksAndStopsWhenDisabled()
    {
        Text title = Host.Find("Title").GetComponent<Text>();
        title.alignment = TextAnchor.MiddleCenter;
        title.text = "ab\ncd";
        // Centred, the two-letter line gains 1.68 between its letters and shifts left by half of
        // that, 0.84; glyph 3 is the "c" after the newline, which starts its own line at -0.84
        // rather than carrying on from the first.
        Assert.Equal(-0.84f, X("Title", 0), 3);
        Assert.Equal(7f + 0.84f, X("Title", 1), 3);
        Assert.Equal(-0.84f, X("Title", 3), 3);
        title.alignment = TextAnchor.LowerRight;
        title.text = "abc";
        // Right-aligned, the whole added width, 2 × 1.68 = 3.36, moves left, so the last glyph
        // stays at its plain 14.
        Assert.Equal(-3.36f, X("Title", 0), 3);
        Assert.Equal(14f, X("Title", 2), 3);

        title.alignment = TextAnchor.UpperLeft;
        title.GetComponent<LetterSpacing>().enabled = false;
        title.text = "xyz";
        // With the component disabled, the third glyph is back at its unspaced 14.
        Assert.Equal(14f, X("Title", 2), 3);
    }

    [Fact]
    public void StartingInPortraitPlacesNetworksAndSizesPanelsFromThatScreen()
    {
        Run("rotate portrait");
        NewGame();
        Assert.Equal(GameManager.Instance.portraitContentRoot, Network(0).transform.parent);
        // Portrait spacing is 93.33 against 373.33 in landscape, while the WallPanel offset is the
        // same -96.
        Assert.Equal(93.33f, Host.Find("Networks").GetComponent<GridLayoutGroup>().spacing.x, 2);
        Assert.Equal(-96f, ((RectTransform)Host.Find("WallPanel").transform).offsetMax.x, 2);
        Assert.Contains("OptionsButtonP", Run("screen"));
    }
}
