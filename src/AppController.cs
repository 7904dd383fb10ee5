using UnityEngine;
using UnityEngine.UI;

public class AppController : MonoBehaviour
{
    public GameObject mainUI,taskbar;
    private Animator taskbarAnim;
    // Start is called before the first frame update
    void Start()
    {
        // Turns the main menu on at startup, whatever its state in the scene.
        mainUI.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
