/*
 * Public handlers for UI buttons: load a scene by build index, toggle an object's active state, or
 * quit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonsScript : MonoBehaviour
{
    public void NextLevel(int level)
    {
        SceneManager.LoadScene(level);
    }

    public void PopUp(GameObject image)
    {
        image.SetActive(!image.activeInHierarchy);
    }

    public void Quit()
    {
        Application.Quit();
    }
}
