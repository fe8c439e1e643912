/*
 * Loading screen: on awake it calls Config.ChangeDimension if 3D mode is on; then, if both UI
 * references are set, it loads Config.level asynchronously with activation held back. After
 * loading is ready and one more second passes, it shows a prompt, hides the logo and lets Space
 * activate the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class TransitionController : MonoBehaviour
{

    public Text loading;
    public GameObject loadLogo;

    bool isFinish = false;
    AsyncOperation ao;

    void Awake()
    {
        if (Config.is3D)
        {
            Config.ChangeDimension();
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        if (loading != null && loadLogo != null)
        {
            StartCoroutine("NextLevel");
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space) && isFinish)
        {
            ao.allowSceneActivation = true;
        }
    }

    IEnumerator NextLevel()
    {
        ao = SceneManager.LoadSceneAsync(Config.level);
        ao.allowSceneActivation = false;


        // With allowSceneActivation false, progress stops at 0.9, so this loop waits until loading
        // is ready.
        while (ao.progress < 0.9f)
        {
            yield return 0;
        }

        yield return new WaitForSeconds(1.0f);

        loading.text = "点击\"空格键\"继续";
        loadLogo.SetActive(false);
        isFinish = true;
    }
}
