/*
 * Controls a player that switches between a 2D side view and a 3D view. Update handles jumping,
 * compares Config.is3D to start a rotation coroutine, runs the F-key interaction and sets sprite
 * material flags, while FixedUpdate applies movement. Trigger entries pick up Collection objects
 * into the single Player.holder slot and remember the last Interactive in range, and Remove
 * destroys the held item. While the rotation runs, isTransform blocks movement and jumping.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class PlayerController_anim : MonoBehaviour
{
    public float speed = 5f;
    public float jumpForce = 5f;
    public float fallMultiplier = 2.5f;
    public float lowJumpMultiplier = 2f;
    private float sensitivityX = 1f;
    /// <summary>
    /// The pose to turn toward when entering 3D; it is saved when leaving 3D and reset to zero
    /// after every switch.
    /// </summary>
    private Vector3 rotationIn3D = Vector3.zero;
    public Material screenMat;
    private Player player;
    private bool isTransform = false;
    private bool is3D;


    private Interactive interactive;

    private Rigidbody rig;
    private Material mat;
    private AudioSource[] audios;
    private AudioSource pickupAudio;
    private AudioSource jumpAudio;

    // Start is called before the first frame update
    void Start()
    {
        sensitivityX = Config.sensitivityX;

        rig = gameObject.GetComponent<Rigidbody>();
        player = new Player();

        mat = GetComponentInChildren<Renderer>().sharedMaterial;
        screenMat.SetFloat("_isOpen", 0);



        // At least two AudioSources must be on this object: the first in component order plays
        // pickups, the second plays jumps.
        audios = GetComponents<AudioSource>();
        pickupAudio = audios[0];
        jumpAudio = audios[1];
    }

    // Update is called once per frame
    void Update()
    {
        if (Config.isPause == false)
        {
            if (!isTransform)
            {
                Jump();
            }
            SwitchDimension();

            //交互
            if (Input.GetKeyDown(KeyCode.F) && interactive != null)
            {
                interactive.interactive(gameObject, player.holder);
            }
            
            UpdateAnim();
        }
    }

    void FixedUpdate()
    {
        if (!isTransform && !Config.isPause)
        {
            Move();
        }
    }

    void UpdateAnim()
    {
        // _IsShow is 0 only when the player is still horizontally, holds nothing and has no
        // interactive in range.
        if (Mathf.Abs(rig.velocity.x) <= 0.1 && player.holder == null&&interactive==null)
        {
            mat.SetFloat("_IsShow", 0);
        }
        else
        {
            mat.SetFloat("_IsShow", 1);
        }

        //拿着钥匙，走到门处
        if (interactive != null&&player.holder!=null&&interactive.gameObject.name=="Door" && player.holder.name=="Key")
        {
            mat.SetFloat("_Index", 2);
        }
        else if(player.holder!=null && player.holder.name == "Key")
        {
            mat.SetFloat("_Index", 3);
        }
        else
        {
            //没有等待动画
            if (Config.is3D)
            {
                mat.SetFloat("_IsShow", 0);
            }

            //向右朝向
            if (rig.velocity.x > 0)
            {
                mat.SetFloat("_Index", 1);
            }

            //向左朝向
            if (rig.velocity.x < 0)
            {
                mat.SetFloat("_Index", 0);
            }
        }

    }

    //交互
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Collection")
        {//if player collide an item, pick it
            if (PickUp(other.gameObject))
            {
                pickupAudio.Play();
            }
        }

        if (other.gameObject.tag == "Interactive")
        {//to can interactive with it
            // Only one interactive is remembered, and entering another trigger replaces it.
            interactive = other.gameObject.GetComponent<Interactive>();
            if (player.holder != null)
            {
                player.holder.GetComponent<Renderer>().material.SetFloat("_OutLineWidth", 0.01f);
            }
        }
        print(interactive);
    }

    void OnTriggerExit(Collider other)
    {
        // Clears only when leaving the remembered object, so exiting an older trigger keeps the
        // newer one.
        if (interactive != null && other.gameObject.Equals(interactive.gameObject))
        {
            interactive = null;
            if (player.holder != null)
            {
                player.holder.GetComponent<Renderer>().material.SetFloat("_OutLineWidth", 0f);
            }
        }
        print(interactive);
    }

    bool PickUp(GameObject obj)
    {
        print("Pick Up Item is " + obj.name);
        if (player.holder == null)
        {
            Renderer rend = obj.GetComponent<Renderer>();
            // The held item gets its own material copy, so the outline width set on it affects no
            // other object.
            Material mat=new Material(rend.material);
            rend.material = mat;

            player.holder = obj;

            obj.layer = 12;


            // Parenting at zero local offset with physics and the collider off makes the item move
            // with the player.
            obj.transform.parent = transform;

            obj.transform.localEulerAngles = new Vector3(0, 90f, 0);
            obj.transform.localPosition = Vector3.zero;

            obj.GetComponent<Rigidbody>().isKinematic = true;
            obj.GetComponent<Collider>().enabled = false;
            obj.GetComponent<Collider>().isTrigger = false;

            screenMat.SetFloat("_isOpen", 0.8f);

            return true;
        }
        return false;
    }

    public bool Remove()
    {
        if (player.holder != null)
        {

            Destroy(player.holder);
            player.holder = null;
            screenMat.SetFloat("_isOpen", 0);
            return true;
        }
        return false;
    }


    void Move()
    {
        float horizontal = Input.GetAxis("Horizontal");
        float vertical = Input.GetAxis("Vertical");

        Vector3 velocity = rig.velocity;

        if (Config.is3D)//3d
        {
            // In 3D, vertical drives the player's right axis and horizontal drives -forward at
            // half weight before normalizing; vertical 1 with horizontal 1 gives about 0.89 right
            // and 0.45 back, times speed.
            Vector3 dir = (vertical * transform.right - horizontal * transform.forward * 0.5f).normalized * speed;

            // A zero component keeps the current velocity on that axis, so releasing the keys does
            // not stop the player here.
            if (dir.x != 0)
            {
                velocity.x = dir.x;
            }

            if (dir.z != 0)
            {
                velocity.z = dir.z;
            }
        }
        else if (horizontal != 0)//2d
        {
            velocity = new Vector3(horizontal * speed, rig.velocity.y, rig.velocity.z);

            mat.SetFloat("_IsShow", 1);

            if (horizontal > 0)
            {
                mat.SetFloat("_Index", 1);
            }

            if (horizontal < 0)
            {
                mat.SetFloat("_Index", 0);
            }
        }
        else
        {
            mat.SetFloat("_IsShow", 0);
        }

        rig.velocity = velocity;

        if (Config.is3D)//3d
        {
            transform.localEulerAngles = new Vector3(0,transform.localEulerAngles.y+ Input.GetAxis("Mouse X")*sensitivityX, 0);
        }
    }

    void Jump()
    {
        // A jump is allowed only while vertical speed is within 0.1 of zero.
        if (Input.GetKeyDown(KeyCode.Space) && Mathf.Abs(rig.velocity.y) <= 0.1)
        {
            rig.AddForce(Vector3.up * jumpForce, ForceMode.Impulse);
            jumpAudio.Play();
        }

        // Extra gravity per frame: falling adds gravity × (fallMultiplier − 1), so 2.5 gives 2.5×
        // gravity in total; rising without Space held uses lowJumpMultiplier, which shortens the
        // jump.
        if (rig.velocity.y < 0)
        {
            rig.velocity += Vector3.up * Physics.gravity.y * (fallMultiplier - 1) * Time.deltaTime;
        }
        else if (rig.velocity.y > 0 && !Input.GetKey(KeyCode.Space))
        {
            rig.velocity += Vector3.up * Physics.gravity.y * (lowJumpMultiplier - 1) * Time.deltaTime;
        }
    }

    public GameObject getHolder()
    {
        if (player.holder == null)
        {
            return null;
        }
        else
        {
            return player.holder;
        }
    }

    void SwitchDimension()
    {
        // Runs once per change of Config.is3D: the cursor is locked in 3D and freed in 2D.
        if (is3D != Config.is3D)
        {
            is3D = Config.is3D;
            if (Config.is3D)
            {
                Cursor.lockState = CursorLockMode.Locked;
            }
            else
            {
                Cursor.lockState = CursorLockMode.None;
            }
            // A change that arrives mid-rotation starts no second coroutine; the running one reads
            // the updated is3D and reverses direction.
            if (!isTransform)
            {

                if (!is3D)
                {
                    rotationIn3D = transform.localEulerAngles;
                }

                StartCoroutine("Switch");
            }
            isTransform = true;
        }
    }

    IEnumerator Switch()
    {
        float time;
        // time runs from 0 to 1 when entering 3D and from 1 to 0 when leaving, over about one
        // second, and the loop ends once it passes either bound.
        if (is3D)
        {
            time = 0;
        }
        else
        {
            time = 1;
        }

        Vector3 in2D = new Vector3(0, 90, 0);

        while (time <= 1 && time >= 0)
        {
            transform.localEulerAngles = Vector3.Lerp(in2D, rotationIn3D, time);
            if (is3D)
            {
                time += Time.deltaTime;
            }
            else
            {
                time -= Time.deltaTime;
            }
            yield return null;
        }
        isTransform = false;
        rotationIn3D = Vector3.zero;
    }
}
