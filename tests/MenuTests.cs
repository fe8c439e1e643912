/*
 * Checks the menu scene, its buttons, the settings sliders, the logo, the music object and the
 * loading screen through Host's command lines. The show command prints lines of an object name,
 * its position, its rotation and component details. Scene 0 is the menu and scene 1 the loading
 * screen, which opens Config.level as the next scene once Space is pressed.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The start, the menu, the settings view, the music and the loading screen.
/// </summary>
public class MenuTests
{
    [Fact]
    public void StartShowsTheMenuAndPlayOpensTheFirstLevelIn2D()
    {
        // Calls Program.Start directly, so unlike Host.Start it does not reset Config first. The
        // 120 frames let loading finish before Space.
        Program.Start();
        string output = Host.Run("frames 1", "show", "point Play click", "frames 120", "key Space", "frames 5", "show");

        Assert.StartsWith("scene 0\n", output);
        Assert.Contains("Play (0, 0, 0) (0, 0, 0) text \"Play\" color (1, 1, 1, 1)", output);
        Assert.Contains("scene 2\n", output);
        Assert.Contains("Player (0, 1.5, 0) (0, 90, 0)", output);
        Assert.Contains("MainCamera (8, 3, -15) (0, 0, 0) orthographic", output);
    }

    [Fact]
    public void HostAnswersALineItCannotCarryOutWithOneErrorAndGoesOn()
    {
        Host.Start();
        // Six of these seven lines cannot be carried out: an unknown command, a non-number frame
        // count, an unknown key, an unknown object, an unknown pointer action and an unknown
        // method. Each gives one "error: " line and the run goes on, so show's scene line lands at
        // index 6 and Play's line at 7.
        string output = Host.Run("jump", "frames x", "key Banana", "point Nobody click", "point Play wave", "call Play Fly", "show Play");

        string[] lines = output.Split('\n', StringSplitOptions.RemoveEmptyEntries);
        Assert.Equal(6, lines.Count(l => l.StartsWith("error: ")));
        Assert.Equal("scene 0", lines[6]);
        Assert.StartsWith("Play ", lines[7]);
    }

    [Fact]
    public void MenuButtonsLightUpAndOpenTheirViewsLevelsAndQuit()
    {
        Host.Start();
        TextMeshProUGUI play = Host.Find("Play").GetComponent<TextMeshProUGUI>();
        Host.Run("point Play enter");
        // Entering Play tints its text; exiting restores white.
        Assert.Equal((0.145f, 0.3333f, 0.8627f), (play.color.r, play.color.g, play.color.b));
        Host.Run("point Play exit");
        Assert.Equal((1f, 1f, 1f), (play.color.r, play.color.g, play.color.b));

        GameObject levels = Host.Find("Select").GetComponent<SelectButton>().selectLevelView;
        Host.Run("point Select click");
        Assert.True(levels.activeSelf);
        Host.Run("point Back click");
        Assert.False(levels.activeSelf);

        // ConfigBack is entered first so its tint is set. After the click, a blue of 1 shows the
        // tint was cleared as the view closed.
        Host.Run("point Config click", "frames 1", "point ConfigBack enter");
        GameObject configView = Host.Find("ConfigView");
        TextMeshProUGUI back = Host.Find("ConfigBack").GetComponent<TextMeshProUGUI>();
        Host.Run("point ConfigBack click");
        Assert.False(configView.activeSelf);
        Assert.Equal(1f, back.color.b);

        // A level button stores its level and opens loading scene 1. Play stores level 2, the
        // first level.
        Host.Run("point Select click", "point Level3 click", "frames 1");
        Assert.Equal((3, 1), (Config.level, Engine.activeScene));

        Host.Start();
        Host.Run("point Play click", "frames 1");
        Assert.Equal((2, 1), (Config.level, Engine.activeScene));

        Host.Start();
        Host.Run("point Exit click");
        Assert.True(Engine.quitRequested);
    }

    [Fact]
    public void ButtonAudioPlaysHighlightOnEnterAndSelectOnPressUnlessItHasNoClips()
    {
        Host.Start();
        // Play has two sources: the first plays on enter at volume 0.5, the second on pointer
        // down. Both have stopped within 16 frames.
        AudioSource[] play = Host.Find("Play").GetComponents<AudioSource>();
        Host.Run("point Play enter");
        Assert.Equal((true, false, 0.5f), (play[0].isPlaying, play[1].isPlaying, play[0].volume));
        Host.Run("point Play down");
        Assert.True(play[1].isPlaying);
        Host.Run("frames 16");
        Assert.Equal((false, false), (play[0].isPlaying, play[1].isPlaying));

        // Back's sources play on neither event, the "no clips" case.
        Host.Run("point Select click", "frames 1", "point Back enter", "point Back down");
        Assert.All(Host.Find("Back").GetComponents<AudioSource>(), a => Assert.False(a.isPlaying));
    }

    [Fact]
    public void SettingsSlidersSetSensitivityAndMusicVolumeOnlyWhenMoved()
    {
        Host.Start();
        // Slider value 0.4 sets both sensitivities to 2, and the label shows two decimals.
        Host.Run("point Config click", "frames 1", "slider Sensitivity 0.4", "frames 1");
        Assert.Equal(2f, Config.sensitivityX, 4);
        Assert.Equal(2f, Config.sensitivityY, 4);
        Assert.Equal("0.40", Host.Find("SensitivityValue").GetComponent<Text>().text);

        // Set by hand so the next step can show that moving the volume slider leaves sensitivity
        // alone.
        Config.sensitivityX = 7;
        Host.Run("slider Volume 0.3", "frames 1");
        Assert.Equal(0.3f, Host.Find("Music").GetComponent<AudioSource>().volume);
        Assert.Equal(7f, Config.sensitivityX);
    }

    [Fact]
    public void LogoTurnsAQuarterBackEveryWaitPlusASecondTowardsTheOppositeColour()
    {
        Host.Start();
        Transform logo = Host.Find("Logo").transform;
        Material mat = logo.GetComponent<LogoController>().mat;
        // After 140 frames the logo is still at yaw 0. Seventy frames later it has turned a
        // quarter back to 270 (−90 wrapped), and its colour is checked to one decimal.
        Host.Run("frames 140");
        Assert.Equal(0f, logo.localEulerAngles.y);

        Host.Run("frames 70");
        Assert.Equal(270f, logo.localEulerAngles.y, 3);
        Assert.Equal(0.855f, mat.color.r, 1);
        Assert.Equal(0.667f, mat.color.g, 1);
        Assert.Equal(0.137f, mat.color.b, 1);

        // Two hundred frames on, it is another quarter back at 180, with red back near 0.145.
        Host.Run("frames 200");
        Assert.Equal(180f, logo.localEulerAngles.y, 3);
        Assert.Equal(0.145f, mat.color.r, 1);
    }

    [Fact]
    public void MusicIsMadeOnceOutlivesLoadsAndFollowsTheMainCamera()
    {
        Host.Start();
        GameObject music = Host.Find("Music");
        // The menu's Music object is the one stored in Config.backgroundMusic.
        Assert.Same(music, Config.backgroundMusic);

        Host.Enter(2);
        Host.Run("frames 1");
        Assert.True(music != null);
        Assert.Equal(Host.Find("MainCamera").transform.position.ToString(), music.transform.position.ToString());

        Host.Run("call ESCMenu BackToMenu", "frames 2");
        Assert.Equal(0, Engine.activeScene);
        // Returning to the menu leaves exactly one Music line in show, so the object is not made a
        // second time.
        Assert.Single(Host.Run("show").Split('\n'), l => l.StartsWith("Music "));
    }

    [Fact]
    public void LoadingScreenTurnsTo2DAndWaitsForSpaceOnceTheLevelIsLoaded()
    {
        Host.Start();
        // Puts Config into 3D before Play, to show that the loading scene turns it back to 2D.
        Config.ChangeDimension();
        Host.Run("point Play click", "frames 2");
        Assert.Equal((1, false), (Engine.activeScene, Config.is3D));
        Text loading = Host.Find("Loading").GetComponent<Text>();
        GameObject logo = Host.Find("LoadLogo");

        // A Space pressed before loading ends is ignored: the scene stays 1, the loading text and
        // logo stay shown, and they change only after 30 more frames. This wait is why Host.Enter
        // runs 60 frames before its Space.
        Host.Run("key Space", "frames 30");
        Assert.Equal((1, "加载中...", true), (Engine.activeScene, loading.text, logo.activeSelf));

        Host.Run("frames 30");
        Assert.Equal((1, "点击\"空格键\"继续", false), (Engine.activeScene, loading.text, logo.activeSelf));

        Host.Run("key Space", "frames 2");
        Assert.Equal(2, Engine.activeScene);
    }
}
