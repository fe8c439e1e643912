/*
 * Watches a trigger and, the first time it reports a collision, destroys it and swaps scene1 for
 * scene2. In 3D mode it first flips the dimension through Config and waits 1.5 seconds in a
 * coroutine before the swap.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class Level1GameController : MonoBehaviour
{
    public GameObject scene1;
    public GameObject scene2;
    public CheckCollider trigger;

    // Update is called once per frame
    void Update()
    {
        if (trigger != null && trigger.CheckCollide())
        {
            Destroy(trigger.gameObject);

            if (Config.is3D)
            {
                Config.ChangeDimension();
                StartCoroutine("Switch");
            }
            else
            {
                scene1.SetActive(false);
                scene2.SetActive(true);
            }
        }
    }

    IEnumerator Switch()//扭转durition为1.5秒，转2D场景2的时间
    {
        yield return new WaitForSeconds(1.5f);

        scene1.SetActive(false);
        scene2.SetActive(true);
    }
}
