/*
 * Controls the player body. Jumping and the item keys run in Update, and movement and mouse yaw
 * run in FixedUpdate; both are suspended while a dimension change is animating. Trigger contacts
 * put objects tagged Collection into the single holder slot and remember the last Interactive
 * entered for the F key. When Config's dimension flag changes, the cursor lock follows it, and
 * Switch turns the body between a fixed 2D facing and the yaw it had in 3D.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class PlayerController : MonoBehaviour {
    public float speed = 5f;
    public float jumpForce = 5f;
    public float fallMultiplier = 2.5f;
    public float lowJumpMultiplier = 2f;
    public float sensitivityX = 1f;

    private Vector3 rotationIn3D = Vector3.zero;

    Player player;
    bool isTransform;
    bool is3D;
    Interactive interactive;
    Rigidbody rig;
    // Start is called before the first frame update
    void Start() {
        rig = gameObject.GetComponent<Rigidbody>();
        player = new Player();
    }

    // Update is called once per frame
    void Update() {
        if (!isTransform) {
            Jump();
        }
        
        // 维度转换
        SwitchDimension();
        // 移除物品
        if (Input.GetKeyDown(KeyCode.O)) {
            Remove();
        }
        // 交互
        if (Input.GetKeyDown(KeyCode.F)) {
            if(interactive != null) {
                // The held object, possibly null, is passed so the target can decide. A door, for
                // example, checks it against its key.
                interactive.interactive(gameObject, player.holder);
            }
        }
    }

    void FixedUpdate() {
        if (!isTransform) {
            Move();
        }
    }



    void OnTriggerEnter(Collider other) {
        if (other.gameObject.tag == "Collection") {
            PickUp(other.gameObject);
        }
        if (other.gameObject.tag == "Interactive") {
            interactive = other.gameObject.GetComponent<Interactive>();
            // Entering an interactive zone outlines the held item, and leaving it sets the outline
            // width back to 0.
            if(player.holder != null)
                player.holder.GetComponent<Renderer>().material.SetFloat("_OutLineWidth", 0.08F);
        }
        print(interactive);
    }

    void OnTriggerExit(Collider other) {
        // Only leaving the remembered object clears it, so exiting some other trigger keeps the
        // current target.
        if (interactive != null && other.gameObject.Equals(interactive.gameObject)) {
            interactive = null;
            if (player.holder != null)
                player.holder.GetComponent<Renderer>().material.SetFloat("_OutLineWidth", 0);
        }
        print(interactive);
    }

    /// <summary>
    /// Takes an object only when the hand is empty. The material is copied so the outline change
    /// affects only this item. Parenting it at zero local position with kinematic physics carries
    /// it with the player, and disabling its collider stops further triggers.
    /// </summary>
    protected bool PickUp(GameObject obj) {
        print("Pick Up Item is " + obj.name);
        if (player.holder == null) {
            Renderer rend = obj.GetComponent<Renderer>();
            Material mat = new Material(rend.material);
            rend.material = mat;
             
            player.holder = obj;
            // 改变layer使收集物无法被摄像机照到
            obj.layer = 12;
            obj.transform.parent = transform;
            obj.transform.localEulerAngles = new Vector3(0, 90, 0);
            obj.transform.localPosition = Vector3.zero;
            obj.GetComponent<Rigidbody>().isKinematic = true;
            obj.GetComponent<Collider>().enabled = false;
            obj.GetComponent<Collider>().isTrigger = false;
            return true;
        }
        return false;
    }

    public bool Remove() {
        if (player.holder != null) {
            // Destroys the held object outright rather than dropping it.
            Destroy(player.holder);
            player.holder = null;
            return true;
        }
        return false;
    }

    void Move() {
        float shiftx = Input.GetAxis("Horizontal");
        float shiftz = Input.GetAxis("Vertical");
        // 沿local坐标系方向移动
        Vector3 velocity = rig.velocity;
        if (Config.is3D) {
            
            // In 3D, forward input follows the local right axis and sideways input follows the
            // local back axis at half weight. The sum is normalised to length speed. Only non-zero
            // components replace the velocity, so with no input the horizontal velocity is left to
            // physics.
            Vector3 dir = Vector3.Normalize(shiftz * transform.right - shiftx * transform.forward * 0.5f) * speed;
            
            if(dir.x != 0) {
                velocity.x = dir.x;
            }
            if(dir.z != 0) {
                velocity.z = dir.z;
            }
        }
        else {
            // In 2D only x is driven, and only while horizontal input is non-zero.
            if (shiftx != 0) {
                velocity = new Vector3(shiftx * speed, rig.velocity.y, rig.velocity.z);   
            }
        }

        rig.velocity = velocity;
        
        // 移动视野
        if (Config.is3D) {
            // Yaw uses this component's own sensitivityX field, not the one in Config.
            float newAngle = transform.localEulerAngles.y + Input.GetAxis("Mouse X") * sensitivityX;
            transform.localEulerAngles = new Vector3(0, newAngle, 0);
        }
    }

    void Jump() {
        //起跳
        if (Input.GetKeyDown(KeyCode.Space)) {
            // A jump is allowed only while vertical speed is within 0.1, roughly when standing or
            // at the top of an arc.
            if (Mathf.Abs(rig.velocity.y) <= 0.1) {
                rig.AddForce(Vector3.up * jumpForce, ForceMode.Impulse);
            }
        }
        // Extra gravity while falling: with fallMultiplier 2.5, the added 1.5 g plus normal
        // gravity gives 2.5 g. Rising without Space held uses lowJumpMultiplier instead, which
        // makes hops shorter.
        if (rig.velocity.y < 0) {
            rig.velocity += Vector3.up * Physics.gravity.y * (fallMultiplier - 1) * Time.deltaTime;
        }
        else if (rig.velocity.y > 0 && !Input.GetKey(KeyCode.Space)) {
            rig.velocity += Vector3.up * Physics.gravity.y * (lowJumpMultiplier - 1) * Time.deltaTime;
        }
    }

    /// <summary>
    /// 返回player身上拿的物体
    /// </summary>
    public GameObject getHolder() {
        return player.holder == null ? null : player.holder;
    }

    protected void SwitchDimension() {
        if (is3D != Config.is3D) {
            is3D = Config.is3D;
            if (Config.is3D) {
                Cursor.lockState = CursorLockMode.Locked;
            }
            else {
                Cursor.lockState = CursorLockMode.None;
            }
            if (!isTransform) {
                // Leaving 3D stores the current facing for Switch to rotate from. If the flag
                // flips during an animation, no new coroutine starts; the running Switch reverses,
                // because it reads is3D on every step.
                if (!is3D)
                    this.rotationIn3D = transform.localEulerAngles;
                StartCoroutine("Switch");
            }
            isTransform = true;
        }
    }

    /// <summary>
    /// time runs from 0 to 1 when entering 3D and from 1 to 0 when leaving, at one unit per second,
    /// blending between yaw 90 (the 2D facing) and rotationIn3D. The loop exits once time leaves
    /// [0, 1].
    /// </summary>
    IEnumerator Switch() {
        float time;
        if (is3D) {
            time = 0;
        }
        else {
            time = 1;
        }
        Vector3 in2D = new Vector3(0, 90, 0);
        while (time <= 1 && time >= 0) {
            transform.localEulerAngles = Vector3.Lerp(in2D, rotationIn3D, time);
            if (is3D) {
                time += Time.deltaTime;
            }
            else {
                time -= Time.deltaTime;
            }
            yield return null;
        }
        isTransform = false;
        // Resetting it means the next entry into 3D turns from the 2D facing to yaw 0.
        rotationIn3D = Vector3.zero;
    }
}
