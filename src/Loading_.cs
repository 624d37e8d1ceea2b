using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The loading screen: leaves for the named scene.
/// </summary>
public class Loading_ : MonoBehaviour
{
    public void levelName(string name)
    {
        // The pause menu leaves time stopped; the next scene runs at normal speed.
        Time.timeScale = 1;
        SceneManager.LoadScene(name);
    }
}
