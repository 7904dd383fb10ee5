/*
 * Quits the application when exit is called, as from a button.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class OnExit : MonoBehaviour {

	public void exit () {
        Application.Quit();
	}
}
