/*
 * Spawns and steers the falling pieces. NextBox instantiates the previewed prefab at this object's
 * position under the boxs parent, links its BoxDrop back here, and rolls a new random index that
 * it writes to the preview material's _Index. The move methods shift the current piece one unit
 * after its BoxDrop reports that side clear, and depth moves also shift its color layer. Clean
 * drops the current piece and replaces the whole box parent with a new empty one.
 */
using UnityEngine;
public class GameController : MonoBehaviour
{
    public GameObject current;
    public GameObject[] pre_boxs;
    public GameObject boxs;
    public GameObject previewObj;//预告组件

    private BoxDrop currentDrop;//当前Box的BoxDrop
    private CheckCollider check;
    private int nextBox;
    private Material preview;//预告组件

    void Start()
    {
        check = GetComponent<CheckCollider>();
        nextBox = Random.Range(0, pre_boxs.Length);

        // sharedMaterial is the asset material, so each _Index change reaches every renderer that
        // uses it.
        preview = previewObj.GetComponent<Renderer>().sharedMaterial;//预告形状
        preview.SetFloat("_Index", nextBox);
    }

    public void MoveLeft()
    {
        if (current != null && currentDrop.CanMoveLeft())
        {
            current.transform.position = current.transform.position+Vector3.left;
        }
    }

    public void MoveRight()
    {
        if (current != null && currentDrop.CanMoveRight())
        {
            current.transform.position += Vector3.right;
        }
    }

    public void MoveForward()
    {
        if (current != null && currentDrop.CanMoveForward())
        {
            current.transform.position += Vector3.forward;
            currentDrop.ChangeColor(1);
        }
    }

    public void MoveBack()
    {
        if (current != null && currentDrop.CanMoveBack())
        {
            current.transform.position += Vector3.back;
            currentDrop.ChangeColor(-1);
        }
    }

    public void Clean()
    {
        current = null;
        currentDrop = null;
        GetComponent<CheckCollider>().Reset();

        // Destroying the parent removes every spawned piece at once, because each piece is
        // parented under boxs.
        Destroy(boxs);
        boxs = new GameObject("Boxs");
    }

    public void NextBox()
    {
        // Nothing spawns while the spawn point is occupied, and current then keeps its previous
        // piece.
        if (!check.CheckCollide())//Box没有碰撞
        {
            current = Instantiate(pre_boxs[nextBox], transform.position, Quaternion.identity);
            current.transform.parent = boxs.transform;

            currentDrop = current.GetComponent<BoxDrop>();
            currentDrop.controller = this;

            current.GetComponent<Rigidbody>().velocity = -Vector3.up*currentDrop.dropSpeed;

            nextBox = Random.Range(0, pre_boxs.Length);

            preview.SetFloat("_Index", nextBox);
        }
    }
}
