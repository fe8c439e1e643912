using UnityEngine;

[ExecuteInEditMode]
public class PreViewCamera : MonoBehaviour
{
    private new Camera camera;
    public Camera mainCamera;
    public Transform playerPosition;
    // Start is called before the first frame update
    void Start()
    {
        camera = GetComponent<Camera>();
        // Matches the perspective main camera's view at the player's depth: tan(fov/2) × distance.
        // For example, fov 60 and distance 10 give about 5.77.
        camera.orthographicSize = Mathf.Tan(mainCamera.fieldOfView / 360 * Mathf.PI) * (playerPosition.position.z - transform.position.z);
    }

    // Update is called once per frame
    void Update()
    {
        // Recomputed every frame, in the editor too, so the preview keeps up with the player and
        // the fov.
        camera.orthographicSize = Mathf.Tan(mainCamera.fieldOfView / 360 * Mathf.PI) * (playerPosition.position.z - transform.position.z);
    }
}
