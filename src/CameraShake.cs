/*
 * Shakes a camera by jittering the left and top edges of its viewport rect each frame while
 * isShaking is set. This lasts setShakeTime seconds, after which the rect saved at Start is
 * restored.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour {
    public bool isShaking;
    public float setShakeTime;
    [Range(0, 3)]
    public float shakeLevel;
    Camera camera;
    float shakeTime;
    Rect originRect, changeRect;
    // Start is called before the first frame update
    void Start() {
        camera = GetComponent<Camera>();
        changeRect = camera.rect;
        originRect = camera.rect;
        shakeTime = setShakeTime;
    }
    // Update is called once per frame
    void Update() {
        if (isShaking) {
            if (shakeTime <= 0) {
                isShaking = false;
                shakeTime = setShakeTime;
                changeRect = originRect;
                camera.rect = originRect;
            }
            else {
                shakeTime -= Time.deltaTime;
                // Each frame adds a random step of up to ±shakeLevel/200 to each edge, so the
                // edges wander. With shakeLevel 2, a step is at most ±0.01 of the screen.
                changeRect.xMin += shakeLevel / 100 * (-0.5f + Random.value);
                changeRect.yMax += shakeLevel / 100 * (-0.5f + Random.value);
                print(changeRect);
                camera.rect = changeRect;
            }
        }
    }

    public void Shake() {
        isShaking = true;
    }
}
