using UnityEngine;

/// <summary>
/// Turns the main camera between its 3D place beside the player and transIn2D over about one second
/// whenever Config.is3D changes. In 2D the camera rests on transIn2D and is orthographic.
/// </summary>
public class DimensionTransformation
{
    Transform player;
    Transform transIn2D;
    // The 3D place, taken relative to the player
    Vector3 offsetIn3D;
    Vector3 eulerIn3D;
    bool is3D;
    // 0 is at transIn2D and 1 at the 3D place
    float progress;

    public DimensionTransformation(Transform player, Transform transIn2D)
    {
        this.player = player;
        this.transIn2D = transIn2D;
        // The camera's place in the scene is its first 3D place.
        Transform camera = Camera.main.transform;
        offsetIn3D = camera.position - player.position;
        eulerIn3D = camera.localEulerAngles;
        is3D = Config.is3D;
        progress = is3D ? 1 : 0;
    }

    /// <summary>
    /// Moves the camera one frame on; returns true while it is still turning.
    /// </summary>
    public bool Update()
    {
        Camera camera = Camera.main;
        if (is3D != Config.is3D)
        {
            is3D = Config.is3D;
            // Leaving 3D at rest: the next turn into 3D ends where FollowPlayer last put the camera.
            if (!is3D && progress >= 1)
            {
                offsetIn3D = camera.transform.position - player.position;
                eulerIn3D = camera.transform.localEulerAngles;
            }
        }
        float target = is3D ? 1 : 0;
        // In 3D at rest the camera is FollowPlayer's.
        if (is3D && progress >= 1)
        {
            return false;
        }
        progress = Mathf.Clamp(progress + (is3D ? Time.deltaTime : -Time.deltaTime), 0, 1);
        camera.transform.position = Vector3.Lerp(transIn2D.position, player.position + offsetIn3D, progress);
        camera.transform.localEulerAngles = Vector3.Lerp(transIn2D.localEulerAngles, eulerIn3D, progress);
        camera.orthographic = progress <= 0;
        return progress != target;
    }
}
