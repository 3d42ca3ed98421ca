/*
 * Handles clicks for every UI button, choosing the action by the button's GameObject name and
 * forwarding it to the MyGameManager or GameMenuManager singletons. Most actions need both
 * tutorial flags on MyGameManager to be set. While the sphere-drop step is still pending, only
 * BeginButton acts: it drops the sphere and stops the tutorial animation. Buttons whose parent is
 * named Level load a scene when they show the unlocked sprite. Update copies whether the Warn
 * animation has finished into the static isPlayed flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
public class GameButton : MonoBehaviour
{
    /// <summary>
    /// Static, so it is shared by all buttons. It starts true and is rewritten each frame by any
    /// button's Update while Tip exists.
    /// </summary>
    public static bool isPlayed = true;

    private Animator animator;
    private Animator warnAnimator;
    private void Start()
    {
        animator = GetComponent<Animator>();
        // The listener is added in Start, so each button reacts only after its own Start has run.
        GetComponent<Button>().onClick.AddListener(OnClick);
        // Warn only exists in game scenes; in the menu warnAnimator stays null.
        if (GameObject.Find("UI/GameScene/Warn"))
        {
            warnAnimator = GameObject.Find("UI/GameScene/Warn").GetComponent<Animator>();
        }
    }
 

    private void OnClick()
    {
        // Each name test is separate, but a button has one name, so at most one branch in this
        // block runs.
        if (MyGameManager.isFirstTeachFinish&&MyGameManager.isTeachSphereDrop)
        {
            if(gameObject.name=="StartGamBtn")
            {
                GameMenuManager.instance.BeginGameScene();
            }
            if (gameObject.name == "ReplayButton")
            {
                //点击“重新开始”按钮时，游戏回到初始状态。

                MyGameManager.instance.Replay();
            }

            if (gameObject.name=="ReturnMenuButton")
            {

                MyGameManager.instance.ReturnMenu();
            }
            if(gameObject.name=="ExitButton")
            {
                GameMenuManager.instance.OnExitGame();
            }
            if(gameObject.name=="BeginButton")
            {
                MyGameManager.instance.SphereDrop();

            }

            if(gameObject.name=="SilenceButton")
            {
                // The toggle follows the audio source's playing state, not isSilence. It then sets
                // the static flag, which GameMenuManager.Start reads after a scene load to keep
                // the music stopped. The icon is the sprite of a prefab's SpriteRenderer loaded
                // from Resources.
                if(GameMenuManager.instance.backgroundMusic.GetComponent<AudioSource>().isPlaying)
                {
                    GameMenuManager.instance.backgroundMusic.GetComponent<AudioSource>().Stop();
                    GameMenuManager.isSilence = true;
                    GameObject.Find("SilenceButton").GetComponent<Image>().sprite= ((Resources.Load("Silence") as GameObject).GetComponent<SpriteRenderer>().sprite);

                }
                else
                {
                    GameMenuManager.instance.backgroundMusic.GetComponent<AudioSource>().Play();
                    GameMenuManager.isSilence = false;
                    GameObject.Find("SilenceButton").GetComponent<Image>().sprite = ((Resources.Load("NoSilence") as GameObject).GetComponent<SpriteRenderer>().sprite);
                }
            }
            if (gameObject.name == "BackButton")
            {
                MyGameManager.instance.SphereBack();
            }
            if (gameObject.name == "ContinueButton")
            {
                
                MyGameManager.instance.NextScene();
            }
            if(gameObject.name=="SelectLevelButton")
            {
                GameMenuManager.instance.OpentLevelUI();
            }
            if(gameObject.name=="CloseLevUIButton")
            {
                GameMenuManager.instance.CloseLevUI();
            }
            if(gameObject.name=="TipsButton")
            {
                //开启Ad
                VungleAd.instance.ShowRewardAd();
            }

            if(gameObject.name=="CloseTip")
            {
                // Deactivates the CloseTip child of UI and activates every other direct child of
                // UI.
                foreach (Transform item in GameObject.Find("UI").transform)
                {
                    if (item.gameObject.name == "CloseTip")
                    {
                        item.gameObject.SetActive(false);
                    }
                    else
                    {
                        item.gameObject.SetActive(true);
                    }
                }
                if (GameObject.Find("UI/GameScene/Warn"))
                {
                    GameObject.Find("UI/GameScene/Warn").GetComponent<Animator>().SetTrigger("WarnCancel");
                }
                // Hides every child of Tip, while Tip itself stays active.
                foreach (Transform item in GameObject.Find("Tip").transform)
                {
                    item.gameObject.SetActive(false);

                }
               
            }

        }

        //第一次引导时，第一个界面的掉落按钮。
        if (MyGameManager.isFirstTeachFinish&&!MyGameManager.isTeachSphereDrop)
        {
            if (gameObject.name == "BeginButton")
            {
                MyGameManager.instance.SphereDrop();
                
                // Reached only before the sphere-drop tutorial step is done, so the drop also
                // stops the tutorial animation.
                MyGameManager.instance.StopScendTeachAnim();
            }
        }

        // Runs whatever the tutorial flags are. A level button loads only if its sprite is the
        // Nolocked sprite that Main.DataBind assigns. The build index is the sibling index plus 2,
        // so the first button (index 0) loads scene 2 and the tenth loads scene 11.
        if (gameObject.transform.parent.name == "Level")
        {
            GameObject nolocked = Resources.Load("Nolocked") as GameObject;
            if (gameObject.GetComponent<Image>().sprite == nolocked.GetComponent<SpriteRenderer>().sprite)
            {
                SceneManager.LoadScene(gameObject.transform.GetSiblingIndex() + 2);
            }
        }
    }

    private void Update()
    {
        // Tip only exists where Warn does, so warnAnimator is expected to be set whenever this
        // runs.
        if (GameObject.Find("Tip"))
        {
            AnimatorStateInfo info = warnAnimator.GetCurrentAnimatorStateInfo(0);

            // normalizedTime reaches 1 once the current state has played through once. The two
            // checks cover every value, so isPlayed is true after Warn finishes and false while it
            // is still running.
            if (info.normalizedTime >= 1)
            {
                isPlayed = true;
            }
            if (info.normalizedTime < 1)
            {
                isPlayed = false;
            }
        }



    }
}
