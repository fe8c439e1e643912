/*
 * Checks the puzzle level scripts and the methods UI buttons reach through the host's call
 * command, which names an object and a method. Tests read positions, activeSelf flags, material
 * values and lines of show output. When a test needs a second fresh run it calls Host.Level again
 * and finds its objects again.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The puzzle levels and the scripts that UI buttons call.
/// </summary>
public class PuzzleTests
{
    [Fact]
    public void TriggerSwapsTheHalvesAtOnceIn2DAndAfterTheTurnBackIn3D()
    {
        Host.Level(2);
        GameObject first = Host.Find("FirstHalf");
        // In 2D, walking right for 140 frames through the trigger swaps the halves at once.
        Host.Run("axis Horizontal 1", "frames 140");
        Assert.Equal((false, true), (first.activeSelf, Host.Find("SecondHalf").activeSelf));

        Host.Level(2);
        first = Host.Find("FirstHalf");
        // In 3D, walking forward until the game leaves 3D, for at most 200 frames. After the turn
        // back, FirstHalf is still on at 70 frames and off by 80.
        Host.Run("key Tab", "frames 60", "axis Vertical 1");
        for (int i = 0; i < 200 && Config.is3D; i++)
        {
            Host.Run("frames 1");
        }
        Assert.False(Config.is3D);
        Host.Run("frames 70");
        Assert.True(first.activeSelf);
        Host.Run("frames 10");
        Assert.False(first.activeSelf);
    }

    [Fact]
    public void GridSlidesATileIntoTheGapUnlessAtTheEdgeMovingOrThePlayerIsInIt()
    {
        Host.Level(3);
        Transform vacancy = Host.Find("Vacancy").transform;
        Transform below = Host.Find("Tile21").transform, right = Host.Find("Tile22").transform, left = Host.Find("Tile20").transform;
        // Up slides Tile21 from below into the gap, so the tile and the vacancy trade places 2
        // apart, and the tile's sound plays.
        Host.Run("call Grid Up", "frames 30");
        Assert.Equal("(12.00, 3.50, 0.00)", below.position.ToString());
        Assert.Equal("(12.00, 1.50, 0.00)", vacancy.position.ToString());
        Assert.True(below.GetComponent<AudioSource>().isPlaying);

        // The end state matches a single Left: Tile22 moved into the gap at (12, 1.5). The calls
        // made while a tile was still moving, or with the gap at the edge, changed nothing.
        Host.Run("call Grid Left", "frames 2", "call Grid Right", "frames 30", "call Grid Left", "call Grid Up", "frames 30");
        Assert.Equal("(12.00, 1.50, 0.00)", right.position.ToString());
        Assert.Equal("(14.00, 1.50, 0.00)", vacancy.position.ToString());

        // The player walks to x 10–10.5, where Tile20 started, which is now the gap. Grid Left
        // then leaves Tile20 where it is.
        Host.Run("call Grid Right", "frames 30", "call Grid Right", "frames 30", "axis Horizontal 1", "frames 120");
        Assert.Equal("(12.00, 1.50, 0.00)", left.position.ToString());
        Assert.InRange(Host.Find("Player").transform.position.x, 10f, 10.5f);
        Host.Run("call Grid Left", "frames 30");
        Assert.Equal("(12.00, 1.50, 0.00)", left.position.ToString());
    }

    [Fact]
    public void BlocksDropFromTheSpawnMoveUntilAWallLandDimAndClean()
    {
        Host.Level(4);
        Material preview = Host.Find("Preview").GetComponent<Renderer>().sharedMaterial;
        // The preview's _Index decides which name to find: 0 means Cube, anything else Bar.
        string shape = preview.GetFloat("_Index") == 0 ? "Cube" : "Bar";
        // The second NextBox, one frame later while the first block is falling, adds no block.
        Host.Run("call Spawn NextBox", "frames 1", "call Spawn NextBox");
        GameObject block = Host.Find(shape);
        Assert.Single(Blocks());
        Assert.Equal((0.3106f, 1f, 0f), Rgb(block));

        Host.Run("frames 30");
        Assert.InRange(block.transform.position.y, 8.5f, 8.8f);
        // Moving forward sets z to 1 and changes the colour; moving back restores both.
        Host.Run("call Spawn MoveForward", "frames 1");
        Assert.Equal((1f, (0f, 1f, 0.7935f)), (block.transform.position.z, Rgb(block)));
        Host.Run("call Spawn MoveBack", "frames 1");
        Assert.Equal((0f, (0.3106f, 1f, 0f)), (block.transform.position.z, Rgb(block)));
        // Six steps left stop at x −4.5.
        for (int i = 0; i < 6; i++)
        {
            Host.Run("call Spawn MoveLeft", "frames 1");
        }
        Assert.Equal(-4.5f, block.transform.position.x);

        // Once the block has landed at y 1, dimmed to green 0.7 and switched off its BoxDrop,
        // NextBox adds a second block.
        Host.Run("frames 250", "call Spawn NextBox", "frames 1");
        Assert.Equal(1f, block.transform.position.y, 1);
        Assert.Equal(0.7f, block.GetComponent<Renderer>().material.color.g, 3);
        Assert.False(block.GetComponent<BoxDrop>().enabled);
        Assert.Equal(2, Blocks().Length);

        // Clean removes every block. Host.Find would throw if Boxs had gone too.
        Host.Run("call Spawn Clean", "frames 1");
        Assert.Empty(Blocks());
        Host.Find("Boxs");
    }

    /// <summary>
    /// The trailing space keeps names that only begin with Cube or Bar out of the count.
    /// </summary>
    static string[] Blocks() => Host.Run("show").Split('\n').Where(l => l.StartsWith("Cube ") || l.StartsWith("Bar ")).ToArray();

    static (float, float, float) Rgb(GameObject block)
    {
        // Reads material rather than sharedMaterial, so the colour is this block's own.
        Color color = block.GetComponent<Renderer>().material.color;
        return (color.r, color.g, color.b);
    }

    [Fact]
    public void MovingCubeGoesToItsTargetStopsAndComesBack()
    {
        Host.Level(4);
        Transform cube = Host.Find("MovingCube").transform;
        // After 100 frames the cube is near x 1. By 160 frames it has stopped at (3, 3, 8), and a
        // second Move takes it back to (-3, 3, 8).
        Host.Run("call MovingCube Move", "frames 100");
        Assert.Equal(1f, cube.position.x, 0);
        Host.Run("frames 60");
        Assert.Equal("(3.00, 3.00, 8.00)", cube.position.ToString());
        Host.Run("frames 20", "call MovingCube Move", "frames 160");
        Assert.Equal("(-3.00, 3.00, 8.00)", cube.position.ToString());
    }

    [Fact]
    public void ShakeMovesTheCameraRectForItsTimeThenPutsItBack()
    {
        Host.Level(2);
        Camera camera = Host.Find("MainCamera").GetComponent<Camera>();
        // Ten frames into the shake, the camera rect is offset; by 30 frames it is the full (0, 0,
        // 1, 1) again.
        Host.Run("call MainCamera Shake", "frames 10");
        Assert.NotEqual((0f, 1f), (camera.rect.x, camera.rect.yMax));
        Host.Run("frames 20");
        Assert.Equal((0f, 0f, 1f, 1f), (camera.rect.x, camera.rect.y, camera.rect.width, camera.rect.height));
    }

    [Fact]
    public void PreviewCameraKeepsItsSizeToThePlayersDepth()
    {
        Host.Level(2);
        Camera preview = Host.Find("PreviewCamera").GetComponent<Camera>();
        Transform player = Host.Find("Player").transform;
        // Size is tan(30°) × (z + 20); with the player at z 0 this is 0.5774 × 20 = 11.547.
        Assert.Equal(11.547f, preview.orthographicSize, 3);
        Host.Run("key Tab", "frames 60", "axis Horizontal -1", "frames 20");
        Assert.InRange(player.position.z, 1f, 3f);
        Assert.Equal(Mathf.Tan(Mathf.PI / 6) * (player.position.z + 20), preview.orthographicSize, 3);
    }

    [Fact]
    public void WheelSpinsWithTheArrowsAndShowsItsMotionWithinAQuarter()
    {
        Host.Level(4);
        Transform wheel = Host.Find("Wheel").transform;
        Material material = wheel.GetComponent<Renderer>().material;
        // Unlike key, hold keeps UpArrow down across frames. The motion amount is 0.04 after 10
        // frames and stays at 0.25 once reached. Holding DownArrow for 300 frames brings it to
        // −0.25.
        Host.Run("hold UpArrow", "frames 10");
        Assert.Equal(0.04f, material.GetFloat("_MotionAmount"), 3);
        Assert.NotEqual(0f, wheel.localEulerAngles.x);
        Host.Run("frames 100");
        Assert.Equal(0.25f, material.GetFloat("_MotionAmount"));
        Host.Run("release UpArrow", "hold DownArrow", "frames 300");
        Assert.Equal(-0.25f, material.GetFloat("_MotionAmount"));
    }
}
