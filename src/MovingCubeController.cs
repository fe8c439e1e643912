using UnityEngine;
public class MovingCubeController : MonoBehaviour
{
    bool isMove;
    [Range(0, 5)]
    public float speed = 1;
    public Transform target;
    Vector3 targetPos;
    Rigidbody rig;
    Vector3 direction;
    Vector3 origin;
    // Start is called before the first frame update
    void Start()
    {
        rig = GetComponent<Rigidbody>();
        direction = Vector3.Normalize(target.position - transform.position);
        origin = transform.position;
        targetPos = target.position;
    }

    // Update is called once per frame
    void Update()
    {
        if (isMove) {
            // Within 0.05 units of the end, or once past it, the cube snaps to the end and stops.
            // Origin and target then swap, so the next Move goes back the other way.
            if (Vector3.Dot(targetPos - transform.position, direction) <= 0.05) {
                transform.position = targetPos;
                rig.velocity = Vector3.zero;
                isMove = false;
                targetPos = origin;
                origin = transform.position;
                direction = Vector3.Normalize(targetPos - transform.position);
            }
            else {
                // Setting velocity every frame keeps the speed constant along the line.
                rig.velocity = direction*speed;
            }
        }
    }

    /// <summary>
    /// Each call starts one trip; calls during a trip change nothing.
    /// </summary>
    public void Move() {
        isMove = true;
    }
}
