/*
 * Runs a single level scene. Awake registers the shared instance, caches the ball and its start
 * position, loads the placeable prefabs from Resources, looks up optional UI by name and starts
 * any tutorial whose panel exists. Selecting a box or wormhole sets the static selectObject that
 * other scripts read. SphereDrop gives the ball physics and greys the toolbar; SphereBack removes
 * the physics, puts the ball back at its start position and re-enables the buttons. Most flags and
 * counts are static, so they outlive scene loads unless reassigned here. ReachDestination unlocks
 * the level and runs a timed sequence of particle, cover and result animations.
 */
using HedgehogTeam.EasyTouch;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MyGameManager : MonoBehaviour
{
    #region 定义变量
    //小球是否可以移动
    public static bool isSphereMove = false;
    /// <summary>
    /// Checked by SphereDrop. This class only ever sets it back to true, in StopScendTeachAnim.
    /// </summary>
    public static bool isCanSphereDrop = true;
    //定义放置的提示对象
    public GameObject oneBox;
    public GameObject twoBox;
    public GameObject threeBox;
    public GameObject blueWormhole;
    public GameObject yellowWormhole;
    //定义生成的工具集合
    public GameObject oneBoxTool;
    public GameObject twoBoxTool;
    public GameObject threeBoxTool;
    //定义音源对象
    public AudioSource winGameMusic;
    //定义游戏管理器
    public static MyGameManager instance;
    //定义选中放置物体静态对象
    public static GameObject selectObject;
    //定义目的地完成的UI动画对象
    public Animator ReachUI;
    //定义转换场景颜色动画对象
    public Animator ChangeSceneColor;
    //定义三种放置对象的数量
    public static int oneBoxCount;
    /// <summary>
    /// Refreshed only when a box type is selected, by parsing the digits of its count label, so a
    /// count can lag behind its label until the next selection.
    /// </summary>
    public static int twoBoxCount;
    public static int threeBoxCount;
    //定义收回对象
    public GameObject takeBackTool;
    //定义控制球移动变量
    private GameObject sphere;
    /// <summary>
    /// Captured at the end of Awake; SphereBack snaps the ball back to this point.
    /// </summary>
    private Vector2 sphereAwakPos;
    /// <summary>
    /// True when the scene starts with a pre-placed BoxThree, so SphereBack can rebuild it if it
    /// was removed during a run.
    /// </summary>
    private bool isSceneObj;
    //定义是否可以切换虫洞变量;
    public static bool isPlaceBlueWormh = false;
    public static bool isPlaceYellowWormh = false;
    /// <summary>
    /// While this is false, SphereDrop shows the incomplete-portal warning instead of dropping the
    /// ball. This class never assigns it.
    /// </summary>
    public static bool isFinishWorm = true;
    //定义控制警告窗口对象
    private GameObject warnWindow;
    //定义控制教学完成的判断
    public static bool isFirstTeachFinish = true;
    /// <summary>
    /// The tutorial flags default to true, so levels without tutorial panels behave as finished.
    /// Awake clears them only when UI/Teach or UI/TeachWorm exists, and the matching Stop methods
    /// set them back to true.
    /// </summary>
    public static bool isTeachSphereDrop = true;
    public static bool isWormTeachOneFinish = true;
    public static bool isWormTeachTwoFinish = true;
    //定义建立虫洞连接判断
    public static bool isBuildRoadWorm = false;


    #endregion
    /// <summary>
    /// The objects named Sphere and 太空背景 are dereferenced without checks, so every level scene
    /// needs both.
    /// </summary>
    private void Awake()
    {
        instance = this;
        //判断当前场景有没有场景中的BoxThree
        if (GameObject.Find("BoxThree"))
        {
            isSceneObj = true;
        }
        //加载小球
        sphere = GameObject.Find("Sphere");

        //加载放置对象
        oneBox = Resources.Load("Obj/BoxOne") as GameObject;
        twoBox = Resources.Load("Obj/BoxTwo") as GameObject;
        threeBox = Resources.Load("Obj/BoxThree") as GameObject;
        //加载虫洞对象
        blueWormhole = Resources.Load("Obj/Wormhole") as GameObject;
        yellowWormhole = Resources.Load("Obj/Wormhole2") as GameObject;
        //加载生成工具集
        oneBoxTool = GameObject.Find("OneBoxTool");
        twoBoxTool = GameObject.Find("TwoBoxTool");
        threeBoxTool = GameObject.Find("ThreeBoxTool");
        //加载音源对象
        winGameMusic = GameObject.Find("太空背景").GetComponent<AudioSource>();
        //播放目的地完成的UI对象
        if (GameObject.Find("ReachDesUI"))
        {
            ReachUI = GameObject.Find("ReachDesUI").GetComponent<Animator>();
        }
        //播放切换场景颜色对象
        if (GameObject.Find("ChangeScenePanel"))
        {
            ChangeSceneColor = GameObject.Find("ChangeScenePanel").GetComponent<Animator>();
        }
        //设置当前关卡名字
        if (GameObject.Find("UI/GameScene/LevelName"))
        {
            // The build index is shifted by one, so build index 2 is labelled level 1. ReturnMenu
            // treats build index 1 as the menu.
            int levelNumber = SceneManager.GetActiveScene().buildIndex - 1;
            GameObject.Find("UI/GameScene/LevelName").GetComponent<Text>().text = "关卡 " + levelNumber;
        }
        if (GameObject.Find("UI/Teach"))
        {
            isFirstTeachFinish = false;
            isTeachSphereDrop = false;
            //开始第一步教学
            StartFirstTeachAnim();
        }
        if (GameObject.Find("UI/TeachWorm"))
        {
            isWormTeachOneFinish = false;
            isWormTeachTwoFinish = false;
            // Both tutorial kinds clear isTeachSphereDrop. Only StopScendTeachAnim sets it true
            // again.
            isTeachSphereDrop = false;
            //开始第一步教学
            StartWormTeachOne();
        }

        //设置小球是否可以清除到原点
        isSphereMove = false;
        // This position is captured after the tutorial setup and serves as the reset point for
        // SphereBack.
        sphereAwakPos = sphere.transform.position;
    }
    private void Start()
    {
        // GameMenuManager.instance must already exist. The button shows the NoSilence sprite while
        // music plays and the Silence sprite otherwise, and each sprite comes from a
        // SpriteRenderer on a Resources prefab.
        if (GameMenuManager.instance.backgroundMusic.GetComponent<AudioSource>().isPlaying)
        {
            GameObject.Find("SilenceButton").GetComponent<Image>().sprite = (Resources.Load("NoSilence") as GameObject).GetComponent<SpriteRenderer>().sprite;
        }
        else
        {
            GameObject.Find("SilenceButton").GetComponent<Image>().sprite = (Resources.Load("Silence") as GameObject).GetComponent<SpriteRenderer>().sprite;
        }
    }
    /// <summary>
    /// 小球掉落
    /// </summary>
    public void SphereDrop()
    {
        // The nested gates are, in order: portals complete, drop allowed, and no Rigidbody2D yet.
        // The last gate makes repeat presses during a fall do nothing.
        if (isFinishWorm)
        {
            if (isCanSphereDrop)
            {
                if (sphere.GetComponent<Rigidbody2D>() == null)
                {
                    sphere.AddComponent<Rigidbody2D>();
                    sphere.GetComponent<Rigidbody2D>().mass = 2f;
                    //设置小球可以掉落
                    isSphereMove = true;
                    //按钮的变灰
                    ChangeGrey(GameObject.Find("OneBox"));
                    ChangeGrey(GameObject.Find("TwoBox"));
                    ChangeGrey(GameObject.Find("ThreeBox"));
                    ChangeGrey(GameObject.Find("BlueWormhole"));
                    ChangeGrey(GameObject.Find("YellowWormhole"));
                    // The collider is added only if it is missing, because SphereBack destroys it
                    // along with the body.
                    if (sphere.GetComponent<CircleCollider2D>() == null)
                    {
                        sphere.AddComponent<CircleCollider2D>();
                    }
                }
            }
        }
        else
        {
            //调出虫洞放置不齐提示窗口
            WarnWindow("Only Wormhole One");
        }
    }
    /// <summary>
    /// 小球返回
    /// </summary>
    public void SphereBack()
    {
        // A Rigidbody2D is present only after a drop, so calling this on a ball at rest does
        // nothing.
        if (sphere.GetComponent<Rigidbody2D>())
        {
            Destroy(sphere.GetComponent<Rigidbody2D>());
            Destroy(sphere.GetComponent<CircleCollider2D>());
            //小球位置复原
            sphere.transform.position = sphereAwakPos;
            //小球不可移动
            isSphereMove = false;
            //把放置对象按钮变为白色
            ChangeWhite(GameObject.Find("OneBox"));
            ChangeWhite(GameObject.Find("TwoBox"));
            ChangeWhite(GameObject.Find("ThreeBox"));
            // A wormhole button stays grey while its placed clone is still in the scene.
            if (!GameObject.Find("Wormhole(Clone)"))
            {
                ChangeWhite(GameObject.Find("BlueWormhole"));
            }
            if (!GameObject.Find("Wormhole2(Clone)"))
            {
                ChangeWhite(GameObject.Find("YellowWormhole"));
            }
            //返回后还原关卡中初始放置个体
            if (isSceneObj && !GameObject.Find("BoxThree"))
            {
                // The clone is renamed from the default "BoxThree(Clone)" so the Find("BoxThree")
                // check still matches on the next return.
                Instantiate(threeBox, SceneObj.sceneObjPos, Quaternion.identity).name = "BoxThree";
            }
        }
    }
    /// <summary>
    /// 选择第一种放置个体
    /// </summary>
    /// <param name="isOn"></param>
    public void SelectOneBox(bool isOn)
    {
        // A call with false does nothing, so only the newly chosen type updates selectObject.
        if (isOn)
        {
            selectObject = oneBox;
            // Every run of non-digits is stripped. For example, "x3" becomes "3" and then 3. A
            // label with no digits leaves "", which makes int.Parse throw a FormatException.
            oneBoxCount = int.Parse(Regex.Replace(GameObject.Find("OneBoxCount").GetComponent<Text>().text, "[^0-9]+", ""));
        }
    }
    /// <summary>
    /// 选择第二种放置个体
    /// </summary>
    /// <param name="isOn"></param>
    public void SelectTwoBox(bool isOn)
    {
        if (isOn)
        {
            selectObject = twoBox;
            twoBoxCount = int.Parse(Regex.Replace(GameObject.Find("TwoBoxCount").GetComponent<Text>().text, "[^0-9]+", ""));
        }
    }
    /// <summary>
    /// 选择第三种放置个体
    /// </summary>
    /// <param name="isOn"></param>
    public void SelectThreeBox(bool isOn)
    {
        if (isOn)
        {
            selectObject = threeBox;
            threeBoxCount = int.Parse(Regex.Replace(GameObject.Find("ThreeBoxCount").GetComponent<Text>().text, "[^0-9]+", ""));
        }
    }
    /// <summary>
    /// 选择蓝色虫洞
    /// </summary>
    public void SelectBuleWormhole()
    {
        // All other toolbar buttons are greyed and this one is left as it is.
        instance.ChangeGrey(GameObject.Find("OneBox"));
        instance.ChangeGrey(GameObject.Find("TwoBox"));
        instance.ChangeGrey(GameObject.Find("ThreeBox"));
        instance.ChangeGrey(GameObject.Find("YellowWormhole"));
        selectObject = blueWormhole;
        // The placement animation plays only on the first selection, because the flag below stays
        // true afterwards.
        if (!isPlaceBlueWormh)
        {
            PlayWormhPlaceAnim(GameObject.Find("BlueWormhole"));
        }
        isPlaceBlueWormh = true;
    }
    /// <summary>
    /// 选择黄色虫洞
    /// </summary>
    public void SelectYellowWormhole()
    {
        instance.ChangeGrey(GameObject.Find("OneBox"));
        instance.ChangeGrey(GameObject.Find("TwoBox"));
        instance.ChangeGrey(GameObject.Find("ThreeBox"));
        instance.ChangeGrey(GameObject.Find("BlueWormhole"));
        selectObject = yellowWormhole;
        if (!isPlaceYellowWormh)
        {
            PlayWormhPlaceAnim(GameObject.Find("YellowWormhole"));
        }
        isPlaceYellowWormh = true;
    }
    /// <summary>
    /// 回到主菜单
    /// </summary>
    public void ReturnMenu()
    {
        // The objects named BackgroundMusic and ADmanager are removed before loading build index
        // 1.
        Destroy(GameObject.Find("BackgroundMusic"));
        Destroy(GameObject.Find("ADmanager"));
        SceneManager.LoadScene(1);
    }
    /// <summary>
    /// 进入下一关卡
    /// </summary>
    public void NextScene()
    {   
        //转换场景
        PlayBlackScene(ChangeSceneColor);
        //延时加载
        Invoke("NextLevel", 0.5f);
    }
    /// <summary>
    /// NextScene invokes this method by name, so renaming it breaks the delayed load without a
    /// compile error. It loads the next build index asynchronously.
    /// </summary>
    private void NextLevel()
    {
        SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().buildIndex + 1);
    }
    /// <summary>
    /// 重新开始此关卡
    /// </summary>
    public void Replay()
    {
        // The reload runs Awake again, but statics that Awake does not reassign keep their values.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
    /// <summary>
    /// 切换场景遮挡动画
    /// </summary>
    /// <param name="blackScene"></param>
    public void PlayBlackScene(Animator blackScene)
    {
        if (blackScene != null)
        {
            // The panel is placed at sibling index 2. Under a UI parent, later siblings draw over
            // earlier ones, so this index decides what the panel covers.
            blackScene.gameObject.transform.SetSiblingIndex(2);
            blackScene.SetTrigger("Black");
        }
    }
    /// <summary>
    /// 简单场景遮挡动画
    /// </summary>
    /// <param name="blackScene"></param>
    public void PlayObscureScene(Animator blackScene)
    {
        if (blackScene != null)
        {
            blackScene.SetTrigger("Obscure");
        }
    }
    /// <summary>
    /// 播放目的地完成UI
    /// </summary>
    public void PlayReachDesUI()
    {
        if (ReachUI != null)
        {
            ReachUI.SetTrigger("Out");
        }
    }
    /// <summary>
    /// 达到目的地的情况处理
    /// </summary>
    public void ReachDestination()
    {
        //改变关卡状态
        int nextScene = SceneManager.GetActiveScene().buildIndex;
        // nextScene actually holds the current build index. For example, finishing index 5 calls
        // SetLevels1(5, true), and indices above 51 skip the call.
        if (nextScene <= 51)
        {
            LevelSystem.SetLevels1(nextScene, true);
        }
        StartCoroutine(ReachDestinationCoroutines());
    }
    /// <summary>
    /// The timeline is: particles start at 0 s, the cover plays at 0.3 s, and the result UI and
    /// text flag follow at 1.3 s.
    /// </summary>
    IEnumerator ReachDestinationCoroutines()
    {
        //粒子移动
        ParticleMove.isParticleMove = true;
        yield return new WaitForSeconds(0.3f);
        //遮屏动画
        PlayObscureScene(ChangeSceneColor);
        yield return new WaitForSeconds(1f);
        //UI展示
        PlayReachDesUI();
        //文字设置
        PlayText.isTextActive = true;
    }
    /// <summary>
    /// 播放虫洞出现动画
    /// </summary>
    public void PlayComeWormhole(GameObject gameObject)
    {
        // The object must carry an Animator, because there is no null check.
        gameObject.GetComponent<Animator>().SetTrigger("Come");
    }
    /// <summary>
    /// 播放虫洞消失动画
    /// </summary>
    public void PlayOutWormhole(GameObject gameObject)
    {
        gameObject.GetComponent<Animator>().SetTrigger("Out");
    }
    /// <summary>
    /// 设置静音
    /// </summary>
    public void SetSilence()
    {
        // This toggles playback and shows the sprite for the new state. PlayWinMusic checks
        // GameMenuManager.isSilence instead, which this method does not change.
        if (GameMenuManager.instance.backgroundMusic.GetComponent<AudioSource>().isPlaying)
        {
            GameMenuManager.instance.backgroundMusic.GetComponent<AudioSource>().Stop();
            GameObject.Find("SilenceButton").GetComponent<Image>().sprite = (Resources.Load("Silence") as GameObject).GetComponent<SpriteRenderer>().sprite;
        }
        else
        {
            GameMenuManager.instance.backgroundMusic.GetComponent<AudioSource>().Play();
            GameObject.Find("SilenceButton").GetComponent<Image>().sprite = (Resources.Load("NoSilence") as GameObject).GetComponent<SpriteRenderer>().sprite;
        }
    }
    /// <summary>
    /// 设置为灰色
    /// </summary>
    public void ChangeGrey(GameObject gameObject)
    {
        // Unity's bool conversion also treats destroyed objects as absent, so the missing buttons
        // in a level are skipped.
        if (gameObject)
        {
            gameObject.GetComponent<Image>().color = Color.grey;
            if (gameObject.GetComponent<PlaceObject>())
            {
                gameObject.GetComponent<PlaceObject>().enabled = false;
            }
        }
    }
    /// <summary>
    /// 设置为白色
    /// </summary>
    public void ChangeWhite(GameObject gameObject)
    {
        if (gameObject)
        {
            //如果是虫洞使其变白
            if (gameObject == GameObject.Find("BlueWormhole") || gameObject == GameObject.Find("YellowWormhole"))
            {
                gameObject.GetComponent<Image>().color = Color.white;
                gameObject.GetComponent<PlaceObject>().enabled = true;
            }
            else
            {
                //如果剩余个数大于0，则设为白色
                if (int.Parse(Regex.Replace(gameObject.transform.parent.GetChild(1).GetComponent<Text>().text, "[^0-9]+", "")) != 0)
                {
                    gameObject.GetComponent<Image>().color = Color.white;
                    gameObject.GetComponent<PlaceObject>().enabled = true;
                }
            }
        }
    }
    /// <summary>
    /// 收回工具 加动画
    /// </summary>
    /// <param name="gameObject"></param>
    public void TakeBackTool(GameObject gameObject)
    {
        takeBackTool = gameObject;
        //虫洞和收回区域碰撞关闭
        if (takeBackTool.name == "Wormhole(Clone)" || takeBackTool.name == "Wormhole2(Clone)")
        {
            // Only the two wormhole clone names lose their Collider2D here. Box tools keep their
            // colliders until TakeBack destroys them.
            Destroy(takeBackTool.GetComponent<Collider2D>());
        }
        StartCoroutine(TakeBack());
    }
    /// <summary>
    /// The target is copied from the takeBackTool field before the wait, so a tool taken back
    /// meanwhile does not change which object this run destroys.
    /// </summary>
    IEnumerator TakeBack()
    {
        GameObject tool = takeBackTool;
        takeBackTool.GetComponent<Animator>().SetTrigger("TakeBack");
        yield return new WaitForSeconds(0.3f);
        Destroy(tool);
    }
    /// <summary>
    /// 弹出警告窗口
    /// </summary>
    /// <param name="str"></param>
    public void WarnWindow(string str)
    {
        // The call does nothing when the Warn label is missing. Keys must match exactly, and an
        // unknown key changes nothing.
        if (GameObject.Find("UI/GameScene/Warn"))
        {
            if (str == "Only Wormhole One")
            {
                GameObject.Find("UI/GameScene/Warn").GetComponent<Text>().text = "传送门未放置完全";
                PlayWarnAnim();
            }
            if (str == "Loading")
            {
                GameObject.Find("UI/GameScene/Warn").GetComponent<Text>().text = "正在加载广告，请稍后再试";
                PlayWarnAnim();
            }
            if (str == "LoadFinish")
            {
                GameObject.Find("UI/GameScene/Warn").GetComponent<Text>().text = "广告加载完成，可以观看广告获得提示";
                PlayWarnAnim();
            }
            if (str == "LoadFailed")
            {
                GameObject.Find("UI/GameScene/Warn").GetComponent<Text>().text = "广告加载失败,请检查网络";
                PlayWarnAnim();
            }
            if (str == "SphereMoving")
            {
                GameObject.Find("UI/GameScene/Warn").GetComponent<Text>().text = "小球未在初始位置，不能收回";
                PlayWarnAnim();
            }
        }
    }
    public void PlayWarnAnim()
    {
        if (GameObject.Find("UI/GameScene/Warn"))
        {
            GameObject.Find("UI/GameScene/Warn").GetComponent<Animator>().SetTrigger("Warn");
        }
    }
    /// <summary>
    /// 虫洞放置的时候给的动画
    /// </summary>
    /// <param name="gameObject"></param>
    public void PlayWormhPlaceAnim(GameObject gameObject)
    {
        // These triggers are paired with StopWormhPlaceAnim's "Stop" on the same button Animator.
        gameObject.GetComponent<Animator>().SetTrigger("Play");
    }
    public void StopWormhPlaceAnim(GameObject gameObject)
    {
        gameObject.GetComponent<Animator>().SetTrigger("Stop");
    }
    /// <summary>
    /// 开启第一步的教学
    /// </summary>
    public void StartFirstTeachAnim()
    {
        // There is no null check; Awake calls this only when UI/Teach exists. The panel image is
        // white while a tutorial step shows and clear when it stops.
        GameObject.Find("UI/Teach").GetComponent<Animator>().SetTrigger("PlayOne");
        GameObject.Find("UI/Teach").GetComponent<Image>().color = Color.white;
    }
    /// <summary>
    /// 关闭第一步的教学
    /// </summary>
    public void StopFirstTeachAnim()
    {
        GameObject.Find("UI/Teach").GetComponent<Animator>().SetTrigger("StopOne");
        isFirstTeachFinish = true;
        GameObject.Find("UI/Teach").GetComponent<Image>().color = Color.clear;
    }
    /// <summary>
    /// 开启第二步的教学
    /// </summary>
    public void StartScendTeachAnim()
    {
        // Both tutorial panels are handled, so the same call serves either tutorial kind.
        if (GameObject.Find("UI/Teach"))
        {
            GameObject.Find("UI/Teach").GetComponent<Image>().color = Color.white;
            //动画
            GameObject.Find("UI/Teach").GetComponent<Animator>().SetTrigger("PlayTwo");
        }
        if (GameObject.Find("UI/TeachWorm"))
        {
            GameObject.Find("UI/TeachWorm").GetComponent<Image>().color = Color.white;
            //动画
            GameObject.Find("UI/TeachWorm").GetComponent<Animator>().SetTrigger("PlayTwo");
        }
    }
    /// <summary>
    /// 关闭第二步的教学
    /// </summary>
    public void StopScendTeachAnim()
    {
        if (GameObject.Find("UI/Teach"))
        {
            GameObject.Find("UI/Teach").GetComponent<Animator>().SetTrigger("StopTwo");
            isTeachSphereDrop = true;
            GameObject.Find("UI/Teach").GetComponent<Image>().color = Color.clear;
            // Closing the second step is what lets SphereDrop run again in tutorial levels.
            isCanSphereDrop = true;
        }
        if (GameObject.Find("UI/TeachWorm"))
        {
            GameObject.Find("UI/TeachWorm").GetComponent<Animator>().SetTrigger("StopTwo");
            isTeachSphereDrop = true;
            GameObject.Find("UI/TeachWorm").GetComponent<Image>().color = Color.clear;
            isCanSphereDrop = true;
        }
    }
    /// <summary>
    /// 开启第一步的虫洞教学
    /// </summary>
    public void StartWormTeachOne()
    {
        // Awake calls this only when UI/TeachWorm exists, so this unchecked Find succeeds there.
        GameObject.Find("UI/TeachWorm").GetComponent<Animator>().SetTrigger("PlayOneWorm");
        GameObject.Find("UI/TeachWorm").GetComponent<Image>().color = Color.white;
    }
    /// <summary>
    /// 关闭第一步的虫洞教学
    /// </summary>
    public void StopWormTeachOne()
    {
        GameObject.Find("UI/TeachWorm").GetComponent<Animator>().SetTrigger("StopOneWorm");
        isWormTeachOneFinish = true;
        GameObject.Find("UI/TeachWorm").GetComponent<Image>().color = Color.clear;
    }
    /// <summary>
    /// 开启第二步的虫洞教学
    /// </summary>
    public void StartWormTeachTwo()
    {
        GameObject.Find("UI/TeachWorm").GetComponent<Animator>().SetTrigger("PlayTwoWorm");
        GameObject.Find("UI/TeachWorm").GetComponent<Image>().color = Color.white;
    }
    /// <summary>
    /// 关闭第二步的虫洞教学
    /// </summary>
    public void StopWormTeachTwo()
    {
        GameObject.Find("UI/TeachWorm").GetComponent<Animator>().SetTrigger("StopTwoWorm");
        // Like the other Stop methods, this sets its flag and hides the overlay by making the
        // image clear.
        isWormTeachTwoFinish = true;
        GameObject.Find("UI/TeachWorm").GetComponent<Image>().color = Color.clear;
    }
    /// <summary>
    /// 胜利音乐，需要判断静音
    /// </summary>
    public void PlayWinMusic()
    {
        // The win sound is gated by the menu's isSilence flag, not by whether background music is
        // playing.
        if (!GameMenuManager.isSilence)
        {
            winGameMusic.Play();
        }
    }
}
