/*
 * Runs the main menu. On Start it keeps the background music object alive across scene loads, sets
 * itself as the static instance that GameButton calls, and applies the static silence flag. A
 * fifth of a second later it adds physics to the sphere and cube so they fall. It opens and closes
 * the level-select panel through animator triggers, toggles music, quits, and starts play by
 * triggering a black transition, waiting two seconds, then loading the first locked level in
 * Main.m_levels.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;



public class GameMenuManager : MonoBehaviour
{
    public Animator blackScene;

    private GameObject sphere;

    public GameObject cube;

    private float timer;

    public GameObject LevelUI;

    private bool isDrop = false;

    /// <summary>
    /// 背景音乐
    /// </summary>
    public GameObject backgroundMusic;

    /// <summary>
    /// 实例
    /// </summary>
    public static GameMenuManager instance;

    private Animator selectLevUI;

    /// <summary>
    /// 是否静音
    /// </summary>
    public static bool isSilence;

    private void Start()
    {
        //防止场景改变时，背景音乐的重复加载

        backgroundMusic = GameObject.Find("BackgroundMusic");
        DontDestroyOnLoad(backgroundMusic);
        

        instance = this;
        // isSilence is static and survives scene loads, so a menu loaded after the player muted
        // keeps the music stopped.
        if (isSilence)
        {
            backgroundMusic.GetComponent<AudioSource>().Stop();
        }
        timer = 0;
        sphere = GameObject.Find("Sphere");
        selectLevUI = GameObject.Find("Canvas/LevelUI").GetComponent<Animator>();

    }

    private void Update()
    {
        timer = timer + Time.deltaTime;
        // Runs once: isDrop stops the components from being added again after the 0.2 second mark.
        if (!isDrop&& timer>0.2)
        {

            sphere.AddComponent<Rigidbody2D>();
            sphere.GetComponent<Rigidbody2D>().mass = 2;
            sphere.AddComponent<CircleCollider2D>();
            cube.AddComponent<Rigidbody2D>();
            isDrop = true;
        }
    }

    public void BeginGameScene()
    {
        StartCoroutine(LoadScene());
    }
    
    /// 退出游戏。

    public void OnExitGame()
    {
        Application.Quit();
    }

    public void OpentLevelUI()
    {
        selectLevUI.SetTrigger("Big");
    }

    
    public void CloseLevUI()
    {
        selectLevUI.SetTrigger("Small");
    }

    //背景音乐静音
    public void SetSilence()
    {
        if (backgroundMusic.GetComponent<AudioSource>().isPlaying)
        {
            backgroundMusic.GetComponent<AudioSource>().Stop();
            isSilence = true;
            GameObject.Find("Silence").GetComponent<Image>().sprite = ((Resources.Load("Silence") as GameObject).GetComponent<SpriteRenderer>().sprite);
        }
        else
        {
            backgroundMusic.GetComponent<AudioSource>().Play();
            isSilence = false;
            GameObject.Find("Silence").GetComponent<Image>().sprite = ((Resources.Load("NoSilence") as GameObject).GetComponent<SpriteRenderer>().sprite);
        }
    }

    /// 加载场景后进入游戏。
    IEnumerator LoadScene()
    {
        PlayBlackScene();
        // The scene changes only after two seconds, so the Black animation has that long to play.
        yield return new WaitForSeconds(2);
        // Loads the first level still locked, using its ID as the build index; Main.m_levels must
        // already be loaded. If every level is unlocked, the last level is loaded.
        foreach (Level item in Main.m_levels)
        {
            // IDs are parsed as build indices, so the first locked level with ID 7 loads scene 7.
            if (!item.UnLock)
            {
                SceneManager.LoadScene(int.Parse(item.ID));
                yield break;
            }
        }
        // Reached only when no level is locked. With a last ID of 51, this loads build index 52.
        SceneManager.LoadScene(int.Parse(Main.m_levels[Main.m_levels.Count - 1].ID) + 1);
    }
    /// 播放黑屏进入动画，使其从左向右呈黑色。
    void PlayBlackScene()
    {
        // If blackScene is left unassigned in the inspector, the scene still loads after the wait,
        // without the transition.
        if (blackScene != null)
        {
            blackScene.SetTrigger("Black");
        }
    }
    
    

}
