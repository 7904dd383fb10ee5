/*
 * Loads the scene at build index 1 in the background while Slide shows the progress.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadScene : MonoBehaviour
{
    public Image Slide;

    void Start()
    {
        StartCoroutine(LoadNewScene());
    }

    IEnumerator LoadNewScene()
    {
        AsyncOperation async = SceneManager.LoadSceneAsync(1);
        async.allowSceneActivation = false;
        while (!async.isDone)
        {
            Slide.fillAmount = async.progress;
            // Unity holds progress at 0.9 while activation is off, so that point shows full and
            // lets the scene switch.
            if (async.progress >= 0.9f)
            {
                Slide.fillAmount = 1;
                async.allowSceneActivation = true;
            }
            yield return null;
        }
    }
}
