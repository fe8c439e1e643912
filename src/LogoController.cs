/*
 * Animates a logo. After waitSecond seconds it turns 90 degrees about y while blending the
 * material colour over about one second, then waits and turns again from the new angle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;
public class LogoController : MonoBehaviour
{
    public float waitSecond = 3;
    bool isRotate;
    public Material mat;
    // Start is called before the first frame update
    void Start()
    {
        isRotate = false;
        mat.color = new Color(0.145f, 0.3333f, 0.8627f);
    }

    // Update is called once per frame
    void Update()
    {
        // Rotate sets isRotate before its first wait, so Update never has more than one Rotate
        // running.
        if (!isRotate) {
            StartCoroutine("Rotate");
        }
    }

    IEnumerator Rotate() {
        float inter = 0;
        isRotate = true;
        yield return new WaitForSeconds(waitSecond);
        Vector3 targetRotation = transform.localEulerAngles - new Vector3(0,90,0);
        Vector3 oriRotation = transform.localEulerAngles;
        Color oriColor = mat.color;
        // The end colour is white minus the start colour, and the alpha stays as it was. From
        // (0.145, 0.333, 0.863) it goes to (0.855, 0.667, 0.137), and the next turn blends back
        // again.
        Color targetColor = new Color(1.0f, 1.0f, 1.0f, oriColor.a * 2) - oriColor;
        while (inter <= 1) {
            transform.localEulerAngles = Vector3.Lerp(oriRotation, targetRotation, inter);
            mat.color = Color.Lerp(oriColor, targetColor, inter);
            inter += Time.deltaTime;
            yield return null;
        }
        transform.localEulerAngles = targetRotation;
        
        isRotate = false;
    }
}
