/*
 * Drives one falling piece. On start it takes its child renderers' materials, colors them by depth
 * layer and gives the body a constant downward velocity, which each physics step reapplies. When
 * the body slows to half the drop speed or less, the piece turns kinematic, drops its controller
 * link, darkens its colors and disables this script. GameController asks the four side
 * CheckColliders through the CanMove methods before shifting the piece, and calls ChangeColor when
 * it moves the piece in depth.
 */
using System.Linq;

using UnityEngine;
public class BoxDrop : MonoBehaviour
{
    public float dropSpeed;
    public GameController controller;

    public CheckCollider left;
    public CheckCollider right;
    public CheckCollider forward;
    public CheckCollider back;

    /// <summary>
    /// Ten colors, one per depth layer; layer indexes this array, so it must stay within 0 to 9:
    /// from the start value 4, five ChangeColor(1) calls reach 9 and four ChangeColor(-1) calls
    /// reach 0.
    /// </summary>
    Color[] colors = new Color[]
        {
            new Color(1,0,0.478f), new Color(1, 0, 0), new Color(1, 0.2769f, 0), new Color(1, 0.6861f, 0), new Color(0.3106f, 1, 0),
            new Color(0, 1, 0.7935f), new Color(0, 0.5777f, 1), new Color(0, 0.0102f, 1), new Color(0.5586f,0,1), new Color(1,0,1)
        };

    int layer = 4;

    private Rigidbody rig;

    private Material[] mat;


    void Start()
    {
        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        // Renderer.material gives each renderer its own material instance, so recoloring this
        // piece does not tint other pieces made from the same asset.
        mat = renderers.Select(p=>p.material).ToArray();
        rig = GetComponent<Rigidbody>();


        rig.velocity = -Vector3.up * dropSpeed;//掉落

        foreach (var item in mat)
        {
            item.color = colors[layer];
        }

    }

    void FixedUpdate()
    {
        // The velocity is forced back to -dropSpeed every step, so a y speed above -dropSpeed/2
        // means something has stopped the fall; with dropSpeed 4 this fires once y reaches -2 or
        // higher.
        if (rig.velocity.y >= -dropSpeed / 2)//掉落切换为物理动画
        {
            rig.isKinematic = true;
            // controller is non-null only until the first landing, so the dimming and disabling
            // run once.
            if (controller != null)
            {
                controller = null;

                foreach (var item in mat)
                {
                    item.color *= 0.7f;
                }

                gameObject.GetComponent<BoxDrop>().enabled = false;
            }
        }

        rig.velocity = -Vector3.up * dropSpeed;
    }

    /// <summary>
    /// Box能否向左移动
    /// </summary>
    /// <returns>能否向左移动</returns>
    public bool CanMoveLeft()
    {
        return !left.CheckCollide();
    }

    /// <summary>
    /// Box能否向右移动
    /// </summary>
    /// <returns>能否向右移动</returns>
    public bool CanMoveRight()
    {
        return !right.CheckCollide();
    }

    /// <summary>
    /// Box能否向前移动
    /// </summary>
    /// <returns>能否前移动</returns>
    public bool CanMoveForward()
    {
        return !forward.CheckCollide();
    }

    /// <summary>
    /// Box能否向后移动
    /// </summary>
    /// <returns>能否向后移动</returns>
    public bool CanMoveBack()
    {
        return !back.CheckCollide();
    }

    /// <summary>
    /// 改变Box颜色，层级颜色
    /// </summary>
    /// <param name="change">层级变化</param>
    public void ChangeColor(int change)
    {
        layer = layer + change;
        foreach (var item in mat)
        {
            item.color = colors[layer];
        }
    }
}
