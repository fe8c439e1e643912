/*
 * Drives level scenes through Host's typed command lines and checks transforms, material floats,
 * audio sources and the static Config and Engine state. Each test begins with Host.Level or
 * Host.Start, so it starts from a fresh run at the menu. Frames stand for elapsed time, so every
 * expected value depends on how many frames run before it is read. An axis value set by a command
 * stays in force for later frames, which is why tests set it back to 0 before reading a resting
 * position.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Playing a level: walking, jumping, the turn between 2D and 3D, the camera, key and door, the pause
/// menu and signs.
/// </summary>
public class LevelTests
{
    [Fact]
    public void PlayerWalksAlongXShowingItsWalkAndJumpsOnlyWhenStanding()
    {
        // Level 2 opens with the player standing still, so _IsShow reads 0 before any input.
        Host.Level(2);
        Transform player = Host.Find("Player").transform;
        Assert.Equal(0f, Host.Float("Player", "_IsShow"));
        // Holding Horizontal at 1 for 10 frames is expected to move the player about 1 unit along
        // x; precision 1 compares to one decimal place.
        Host.Run("axis Horizontal 1", "frames 10");
        Assert.Equal(1f, player.position.x, 1);
        Assert.Equal((1f, 1f), (Host.Float("Player", "_IsShow"), Host.Float("Player", "_Index")));

        // Holding the axis at -1 for 100 frames ends near x -5.5. After the axis is set back to 0,
        // one more frame switches both walk floats back to 0.
        Host.Run("axis Horizontal -1", "frames 100", "axis Horizontal 0", "frames 1");
        Assert.Equal(-5.5f, player.position.x, 1);
        Assert.Equal((0f, 0f), (Host.Float("Player", "_IsShow"), Host.Float("Player", "_Index")));

        Rigidbody body = player.GetComponent<Rigidbody>();
        // Space is pressed a second time three frames after the first, while the player is already
        // in the air. The upward speed must still lie between 0.1 and 5, which is what "jumps only
        // when standing" checks.
        Host.Run("key Space", "frames 3", "key Space", "frames 1");
        Assert.InRange(body.velocity.y, 0.1f, 5f);
        // rising starts at 4 because four frames (3 + 1) have already run since the first Space.
        // The loops then count frames while the speed is upward, and again until y drops to 1.55,
        // just above the standing height of 1.5.
        int rising = 4, falling = 0;
        for (; body.velocity.y > 0; rising++)
        {
            Host.Run("frames 1");
        }
        for (; player.position.y > 1.55f; falling++)
        {
            Host.Run("frames 1");
        }
        // The fall is expected to take fewer frames than the rise.
        Assert.True(falling < rising, falling + " frames falling, " + rising + " rising");
        Host.Run("frames 5");
        Assert.Equal(1.5f, player.position.y, 1);
    }

    [Fact]
    public void TabTurnsThePlayerAndLocksTheCursorAndIn3DTheMouseSteers()
    {
        Host.Start();
        // Set between Start and Enter because Host.Start resets both sensitivities to 1.
        Config.sensitivityX = Config.sensitivityY = 2;
        Host.Enter(2);
        Transform player = Host.Find("Player").transform, camera = Host.Find("MainCamera").transform;
        // After 26 frames the turn into 3D has finished. Holding Horizontal then yaws the player
        // somewhere between 10 and 80 degrees, and x stays exactly 0.
        Host.Run("key Tab", "frames 26", "axis Horizontal 1", "frames 10", "axis Horizontal 0");
        Assert.Equal((true, CursorLockMode.Locked), (Config.is3D, Cursor.lockState));
        Assert.InRange(player.localEulerAngles.y, 10f, 80f);
        Assert.Equal(0f, player.position.x);

        // With no horizontal input the yaw returns to 0. Ten frames of Vertical at 1 then move the
        // player about 1 along x and 0 along z.
        Host.Run("frames 20", "axis Vertical 1", "frames 10", "axis Vertical 0");
        Assert.Equal(0f, player.localEulerAngles.y, 3);
        Assert.Equal((1f, 0f), (MathF.Round(player.position.x, 1), MathF.Round(player.position.z, 1)));

        // At sensitivity 2, Mouse X 10 gives yaw 20 (10 × 2). The camera starts from the 3D view
        // (20, 90) seen in the next test, so pitch becomes 20 − (−5 × 2) = 30 and yaw 90 + 20 =
        // 110.
        Host.Run("axis Mouse X 10", "axis Mouse Y -5", "frames 1", "axis Mouse X 0", "axis Mouse Y 0");
        Assert.Equal(20f, player.localEulerAngles.y, 3);
        Assert.Equal((30f, 110f), (MathF.Round(camera.localEulerAngles.x), MathF.Round(camera.localEulerAngles.y)));
        // The camera is expected to orbit at distance 4 around a point 2 above the player.
        Assert.Equal(4f, Vector3.Distance(camera.position, player.position + new Vector3(0, 2, 0)), 3);
        // A pitch step of −100 × 2 would overshoot, and the reading of 45 shows the upper limit.
        // The +100 step that follows ends at 0, the lower limit.
        Host.Run("axis Mouse Y -100", "frames 1");
        Assert.Equal(45f, camera.localEulerAngles.x, 3);
        Host.Run("axis Mouse Y 100", "frames 1", "axis Mouse Y 0");
        Assert.Equal(0f, camera.localEulerAngles.x, 3);

        // Back in 2D the cursor unlocks and the player faces yaw 90 again.
        Host.Run("key Tab", "frames 60");
        Assert.Equal((false, CursorLockMode.None), (Config.is3D, Cursor.lockState));
        Assert.Equal(90f, player.localEulerAngles.y, 3);
    }

    [Fact]
    public void CameraTurnsFromItsPlaceIn2DToItsPlaceIn3DAndBack()
    {
        Host.Level(2);
        Camera camera = Host.Find("MainCamera").GetComponent<Camera>();
        // Twenty-five frames into the turn the camera is near x 2, about midway between its 2D x
        // of 8 and its 3D x of −4, and it is already perspective.
        Host.Run("key Tab", "frames 25");
        Assert.Equal(2f, camera.transform.position.x, 0);
        Assert.False(camera.orthographic);

        Host.Run("frames 30");
        Assert.Equal("(-4.00, 3.50, 0.00)", camera.transform.position.ToString());
        Assert.Equal("(20.00, 90.00, 0.00)", camera.transform.localEulerAngles.ToString());

        // The turn back passes x 2 again. The camera only becomes orthographic once it is back at
        // (8, 3, -15).
        Host.Run("key Tab", "frames 25");
        Assert.Equal(2f, camera.transform.position.x, 0);
        Host.Run("frames 30");
        Assert.Equal("(8.00, 3.00, -15.00)", camera.transform.position.ToString());
        Assert.True(camera.orthographic);
    }

    [Fact]
    public void CameraComesCloserAndLowerWhileAPillarHidesThePlayerThenGoesBack()
    {
        Host.Level(2);
        Transform player = Host.Find("Player").transform, camera = Host.Find("MainCamera").transform;
        // In 3D, walking with Horizontal at −1 for 100 frames. The loop keeps the smallest behind
        // gap and height gap, starting from the usual 4 and 2.
        Host.Run("key Tab", "frames 60", "axis Horizontal -1");
        float closest = 4, lowest = 2;
        for (int i = 0; i < 100; i++)
        {
            Host.Run("frames 1");
            closest = MathF.Min(closest, player.position.x - camera.position.x);
            lowest = MathF.Min(lowest, camera.position.y - player.position.y);
        }
        // While the pillar blocks the view, the camera is expected to have come closer than 3.9
        // and lower than 1.95. By the end it is back at exactly 4 behind and 2 above.
        Assert.InRange(player.position.z, 8f, 9.6f);
        Assert.InRange(closest, 1f, 3.9f);
        Assert.InRange(lowest, 0f, 1.95f);
        Assert.Equal(4f, player.position.x - camera.position.x, 3);
        Assert.Equal(2f, camera.position.y - player.position.y, 3);
    }

    [Fact]
    public void ShowIn2DAndShowIn3DFollowTheDimension()
    {
        Host.Level(2);
        GameObject only2D = Host.Find("Only2D");
        // Host.Find throws ArgumentException for a name it cannot find, so Only3D is absent in 2D.
        // Both objects are kept from the moment they can be found so their activeSelf can be read
        // later.
        Assert.Throws<ArgumentException>(() => Host.Find("Only3D"));

        Host.Run("key Tab", "frames 2");
        GameObject only3D = Host.Find("Only3D");
        Assert.False(only2D.activeSelf);

        Host.Run("key Tab", "frames 2");
        Assert.Equal((true, false), (only2D.activeSelf, only3D.activeSelf));
    }

    [Fact]
    public void KeyIsPickedUpAndOpensTheDoorWhichLeadsToTheNextLevel()
    {
        Host.Level(2);
        GameObject player = Host.Find("Player"), key = Host.Find("Key"), coin = Host.Find("Coin");
        AudioSource door = Host.Find("Door").GetComponent<AudioSource>();
        // After 25 frames walking right, F does not yet sound the door and the scene stays 2.
        Host.Run("axis Horizontal 1", "frames 25", "key F", "frames 1");
        Assert.Equal((false, 2), (door.isPlaying, Engine.activeScene));

        // Within 30 frames the key becomes a child of the player on layer 12, Screen's _isOpen
        // reads 0.8 and the player's first audio source plays.
        Host.Run("frames 30");
        Assert.Equal((player.transform, 12), (key.transform.parent, key.layer));
        Assert.Equal(0.8f, Host.Float("Screen", "_isOpen"));
        Assert.True(player.GetComponents<AudioSource>()[0].isPlaying);

        // After walking back left to the door, F unparents the coin and plays the door sound. The
        // key check uses == rather than Assert.Null because the local variable still holds its
        // reference.
        Host.Run("frames 25", "axis Horizontal -1", "frames 50", "key F", "frames 1");
        Assert.Null(coin.transform.parent);
        Assert.True(door.isPlaying);
        Assert.True(key == null);
        Assert.Equal(0f, Host.Float("Screen", "_isOpen"));

        // The scene stays 2 for 45 frames. Within 10 more frames the loading scene 1 has opened
        // with Config.level at 3.
        Host.Run("frames 45");
        Assert.Equal(2, Engine.activeScene);
        Host.Run("frames 10");
        Assert.Equal((1, 3), (Engine.activeScene, Config.level));
    }

    [Fact]
    public void EscapePausesTheLevelAndTheMenuResumesRestartsLeavesOrQuits()
    {
        Host.Level(2);
        Transform player = Host.Find("Player").transform;
        // While paused, Horizontal input and Tab have no effect: x stays 0 and the game stays in
        // 2D.
        Host.Run("key Escape", "frames 1");
        GameObject menu = Host.Find("MenuArea");
        Host.Run("axis Horizontal 1", "key Tab", "frames 5");
        Assert.Equal((true, false, 0f), (Config.isPause, Config.is3D, player.position.x));

        // A second Escape and ESCMenu's Back each close the menu and clear the pause.
        Host.Run("key Escape", "frames 1", "axis Horizontal 0");
        Assert.Equal((false, false), (Config.isPause, menu.activeSelf));
        Host.Run("key Escape", "frames 1", "call ESCMenu Back");
        Assert.Equal((false, false), (Config.isPause, menu.activeSelf));

        // ReStart goes to the loading scene with level still 2. BackToMenu from inside the level
        // returns to scene 0.
        Host.Run("key Escape", "frames 1", "call ESCMenu ReStart", "frames 1");
        Assert.Equal((1, 2, false), (Engine.activeScene, Config.level, Config.isPause));
        Host.Run("frames 60", "key Space", "frames 2", "call ESCMenu BackToMenu", "frames 1");
        Assert.Equal(0, Engine.activeScene);

        // Host.Enter works here without Host.Start because BackToMenu has already left the game at
        // the menu.
        Host.Enter(2);
        Host.Run("key Escape", "frames 1", "call ESCMenu ExitGame");
        Assert.Equal((true, false), (Engine.quitRequested, Config.isPause));
    }

    [Fact]
    public void SignShowsItsMessageWhileThePlayerIsInItAndTheKeySpins()
    {
        Host.Level(2);
        Transform key = Host.Find("Key").transform;
        // The key spins 90 degrees over 50 frames; % 360 wraps the expected angle.
        float angle = key.localEulerAngles.y;
        Assert.Throws<ArgumentException>(() => Host.Find("Message"));

        Host.Run("axis Horizontal 1", "frames 50");
        Assert.Equal((angle + 90) % 360, key.localEulerAngles.y, 2);
        // Message is found only after 105 frames of walking. Twenty frames later it is inactive
        // again.
        Host.Run("frames 55");
        GameObject message = Host.Find("Message");
        Host.Run("frames 20");
        Assert.False(message.activeSelf);
    }

    [Fact]
    public void OlderPlayerScriptWalksJumpsPicksUpAndDropsWithO()
    {
        // Level 3 uses the older player script. Thirty frames right reach x 3, and the gem there
        // becomes a child of the player.
        Host.Level(3);
        Transform player = Host.Find("Player").transform;
        GameObject gem = Host.Find("Gem");
        Host.Run("axis Horizontal 1", "frames 30", "axis Horizontal 0");
        Assert.Equal(3f, player.position.x, 0);
        Assert.Equal(player, gem.transform.parent);

        Host.Run("key Space", "frames 5");
        Assert.True(player.position.y > 1.6f);
        // O drops the gem, which is then destroyed; 60 frames later the player is back at y 1.5.
        Host.Run("key O", "frames 1");
        Assert.True(gem == null);
        Host.Run("frames 60");
        Assert.Equal(1.5f, player.position.y, 1);
    }
}
