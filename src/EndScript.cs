/*
 * Runs an ending sequence on two animators: enabling starts the background, SetEndTrigger moves
 * the camera on, and Space, Return or Escape returns to Home.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EndScript : MonoBehaviour
{
    public Animator CamAnim;
    public Animator BackAnim;

    public void OnEnable()
    {
        BackAnim.SetTrigger("Start");
    }

    public void SetEndTrigger()
    {
        CamAnim.SetTrigger("End");
    }

    public void OnDisable()
    {
        if (CamAnim != null)
        {
            // Only when the camera is still in EndBlur does disabling fire Disable and Stop, so an
            // ending that has moved past the blur is left as it is.
            if (CamAnim.GetCurrentAnimatorStateInfo(0).IsName("EndBlur"))
            {
                CamAnim.SetTrigger("Disable");
                BackAnim.SetTrigger("Stop");
            }
        }
    }

    private void Update()
    {
        // The camera is pinned to this spot on every frame while the ending runs.
        if (CamAnim.gameObject.transform.position != new Vector3(140, 0, -10)) CamAnim.gameObject.transform.position = new Vector3(140, 0, -10);
        if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Escape))
        {
            Task.instance.ChangeTask("Home", true);
        }

    }
}
