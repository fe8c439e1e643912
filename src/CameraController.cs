/*
 * Drives the main camera. Tab toggles the shared dimension flag in Config, and a change of that
 * flag marks a transition. While the DimensionTransformation helper reports work in progress, the
 * camera does nothing else. With no transition running and the game in 3D, the camera sits beside
 * the player along -player.right at distance distanceH and at the height offset captured at Start,
 * with pitch taken from the mouse. A raycast toward the player detects when the view is blocked
 * and starts ZoomIn, which pulls the camera closer until the player is visible and then eases it
 * back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraController : MonoBehaviour
{

    public Transform player;
    public Transform transIn2D;
    private float sensitivityY;
    private DimensionTransformation dt;
    new Camera camera;
    // 是否正在转换
    bool isTransform;
    Vector3 viewDir;
    // 是否靠近摄像机
    bool isStretch;
    float distanceH;
    bool is3D;

    // Start is called before the first frame update
    void Start()
    {
        is3D = Config.is3D;
        sensitivityY = Config.sensitivityY;
        camera = GetComponent<Camera>();
        // The starting offset from the player fixes the vertical offset (viewDir.y) that
        // FollowPlayer uses and the horizontal distance computed below.
        viewDir = transform.position - player.position;

        dt = new DimensionTransformation(player, transIn2D);
        // Only the horizontal part counts. For example, an offset of (3, 2, 4) gives sqrt(9 + 16)
        // = 5.
        distanceH = Mathf.Sqrt(new Vector2(viewDir.x, viewDir.z).sqrMagnitude); 


    }

    // Update is called once per frame
    void Update()
    {

        if (Input.GetKeyDown(KeyCode.Tab) && !Config.isPause) {
             Config.ChangeDimension();
        }
        // Comparing against a cached copy catches dimension changes made anywhere, not only by the
        // Tab key above. The cursor is hidden in 3D and shown in 2D.
        if (is3D != Config.is3D) {
            is3D = Config.is3D;
            isTransform = true;
            StartTransform();
            if (is3D) {
                Cursor.visible = false;
            } else {
                Cursor.visible = true;
            }
        }

        // 维度转换检测
        if (!dt.Update()) {
            // 转换结束
            if (isTransform) {
                // isTransform stays true from the dimension switch until dt.Update first returns
                // false, and it blocks FollowPlayer and CheckLook until then.
                isTransform = false;
                EndTransform();
            }
        }

        // 处理摄像机转动
        if (!isTransform) {
            if (Config.is3D) {
                FollowPlayer();
                CheckLook();
            }   
        }
    }

    void FollowPlayer() {
        // 需要围绕player的y轴进行横向移动
        // 做点player在xOz平面沿 -z方向平移distanceH的距离
        Vector3 point = player.position - player.right * distanceH;
        // 计算相机绕point点水平移动的新坐标
        Vector3 newPos = point;
        // 计算cam绕point点转动的角度
        Vector3 newEuler = new Vector3(transform.localEulerAngles.x, player.localEulerAngles.y + 90, transform.localEulerAngles.z);
        float shifty = 0;
        if(!Config.isPause)
            shifty = Input.GetAxis("Mouse Y") * sensitivityY;
        // Moving the mouse up lowers the pitch. The clamp keeps it between 0 (level) and 45
        // degrees looking down.
        newEuler.x -= shifty;
        newEuler.x = Mathf.Clamp(newEuler.x, 0, 45);
        newPos.y = player.position.y + viewDir.y;
        transform.position = newPos;
        transform.localEulerAngles = newEuler;      
    }

    // 检查视野是否被阻挡
    bool CheckLook() {
        // The ray starts one unit behind and one unit above the camera and aims at the player's
        // pivot. A first hit not tagged Player, or no hit at all, counts as blocked.
        Vector3 start = transform.position - transform.forward + Vector3.up;
        

        Ray ray = new Ray(start, player.position - start);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit)) {
            print(hit.collider.gameObject.tag);
            if(hit.collider.gameObject.tag!="Player"){
                // 没有看到player,摄像机靠近
                if (!isStretch) {
                    // isStretch stops a second ZoomIn from starting while one is already running.
                    // ZoomIn clears it when it ends.
                    isStretch = true;
                    
                    StartCoroutine("ZoomIn");
                }
                return false;
            }
        } else {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Runs once per frame. While the view is blocked, it pulls the camera in by 3 units/s and down
    /// by 2 units/s. Once the player is visible, it tests a slightly farther and higher spot, and
    /// if the player is seen from there it moves back out by 2 and up by 1 unit/s, capped at the
    /// starting values. It ends only when both values equal those starting values exactly, and the
    /// caps make that reachable.
    /// </summary>
    IEnumerator ZoomIn() {
        float originDistance = this.distanceH;
        float originHigh = this.viewDir.y;
        
        while (true) {
            if (!CheckLook()) {
                distanceH -= Time.deltaTime * 3;
                viewDir.y -= Time.deltaTime * 2;
            }else{
                // This is the test spot: where the camera would be after one frame's outward step
                // (distanceH + 2·dt, height + dt).
                Vector3 newPos = player.position - player.right * (distanceH + Time.deltaTime*2);
                newPos.y = player.position.y + viewDir.y + Time.deltaTime;
                Vector3 start = newPos - transform.forward + Vector3.up;
                Ray ray = new Ray(start, player.position - start);
                RaycastHit hit;
                
                Debug.DrawRay(newPos, player.position - start);
                if (Physics.Raycast(ray, out hit)) {
                    if(hit.collider.gameObject.tag=="Player"){
                        distanceH += Time.deltaTime * 2;
                        viewDir.y += Time.deltaTime;
                        if (this.distanceH >= originDistance) {
                            this.distanceH = originDistance;
                        }
                        if (this.viewDir.y >= originHigh) {
                            this.viewDir.y = originHigh;
                        }
                    }
                }   
            }
            if(this.distanceH == originDistance && this.viewDir.y == originHigh) {
                break;
            }
            // These are the lower limits. distanceH may pass zero down to -2, which puts the
            // camera on the player's +right side, and the height offset stops at 0.
            if (-2 > distanceH) {
                distanceH = -2;
            }
            if (viewDir.y < 0) {
                viewDir.y = 0;
            }
            yield return null;
        }

        isStretch = false;
    }

    void StartTransform() {
    }

    void EndTransform() {
    }
}
