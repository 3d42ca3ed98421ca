/*
 * Loads the scene after the active one in build order, for example index 0 to 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
/// Unity logo动画后进入主菜单界面。
public class LogoAnima : MonoBehaviour
{
    public void LogoAnimaPlay()
    {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex+1);
    }
}
