/*
 * Slides a block one cell along an axis at constant speed and plays a sound when it arrives. A
 * Move call only sets a target one localScale step away and a velocity, and it is ignored while a
 * move is already running. FixedUpdate then drives the rigidbody until the block is within 0.1 of
 * the target, snaps it there and clears isMoving. The body stays kinematic while idle, so
 * collisions cannot push it.
 */
using UnityEngine;
public class BoxMove : MonoBehaviour
{
    private bool isMoving = false;//移动中的Box取非锁住Level2Controller的移动，防止移动偏差
    public float speed;
    public bool isMove
    {
        get
        {
            return isMoving;
        }
    }
    public AudioClip clip;
    public float clipVolume = 0.5f;

    private Rigidbody rig;
    private Vector3 target;
    private Vector3 velocity;
    private Vector3 originPos;
    AudioSource audio;

    void Start()
    {
        originPos = transform.position;
        rig = GetComponent<Rigidbody>();

        audio = gameObject.AddComponent<AudioSource>();
        audio.clip = clip;
        audio.volume = clipVolume;
        audio.loop = false;
    }


    void FixedUpdate()
    {
        if (isMove)
        {
            rig.isKinematic = false;
            // Snapping once within 0.1 keeps the block exactly on its grid position even when a
            // physics step overshoots or falls short.
            if (Vector3.Distance(transform.position, target) <= 0.1)//足够近，停止移动
            {
                transform.position = target;

                velocity = Vector3.zero;

                rig.velocity = velocity;

                isMoving = false;

                originPos = transform.position;

                audio.Play();
            }
            else
            {
                rig.velocity = velocity;
            }
        }
        else
        { 
            
            rig.isKinematic = true;
        }
    }

    public void MoveLeft()
    {
        if (!isMove)
        {
            isMoving = true;

            // The step is the block's own width, so blocks of equal scale land exactly on a
            // neighbour's former position.
            target = transform.position + Vector3.left * transform.localScale.x;
            velocity = Vector3.left * speed;
        }
    }

    public void MoveRight()
    {
        if (!isMove)
        {
            isMoving = true;

            target = transform.position + Vector3.right * transform.localScale.x;
            velocity = Vector3.right * speed;
        }
    }

    public void MoveUp()
    {
        if (!isMove)
        {
            isMoving = true;

            target = transform.position + Vector3.up * transform.localScale.y;
            velocity = Vector3.up * speed;
        }
    }

    public void MoveDown()
    {
        if (!isMove)
        {
            isMoving = true;

            target = transform.position + Vector3.down * transform.localScale.y;
            velocity = Vector3.down * speed;
        }
    }
}
