/*
 * Runs the startup loading screen. It picks a cloud region and a server object from the device
 * language, starts network sign-in, and fills a progress bar toward a target that rises as each
 * network step finishes. Start sets the bar to 0 with a target of 0.2, then either marks the
 * network as down or starts user creation or login. Update then polls the shared
 * GameController.NetData flags each frame and raises the target to 0.4, 0.8 and finally 1. When
 * the bar reaches 1, it loads either the tutorial or the main scene.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using LeanCloud;

/*
 * Loading scene
 */
public class Loading : MonoBehaviour {

    public GameObject serverCN;
    public GameObject serverEN;

    public bool LoadGameScene;
    public bool NetworkSync;

    public Scrollbar loadingBar;
    public Text loadingText;

    /// <summary>
    /// The level the bar fills toward: 0.2 at start, 0.4 after user creation, 0.8 after login, and
    /// 1 when the network part ends or is given up.
    /// </summary>
    private float m_targetVal;

    /// <summary>
    /// Set when the bar reaches 1, so Update returns at once from then on and the scene load starts
    /// only once.
    /// </summary>
    private bool m_finishLoading;

    private void Awake()
    {
        // The Chinese variants and Japanese use the CN region and serverCN; every other language
        // uses the US region and serverEN.
        if (Application.systemLanguage == SystemLanguage.Chinese
            || Application.systemLanguage == SystemLanguage.ChineseSimplified
            || Application.systemLanguage == SystemLanguage.ChineseTraditional
            || Application.systemLanguage == SystemLanguage.Japanese)

        {
            AVClient.SwitchAVRegion(AVClient.AVRegion.CN);
            GameObject.Instantiate(serverCN);
        }
        else
        {
            AVClient.SwitchAVRegion(AVClient.AVRegion.US);
            GameObject.Instantiate(serverEN);
        }
    }

    private void Start()
    {
        InitUI();
        InitNetdata();
    }

    private void InitNetdata()
    {
        if (!IsInternetConnection())
        {
            GameController.NetData.IsWorking = false;
            GameController.NetData.state = NetdataManager.NetState.Break;
        }
        else
        {
            GameController.NetData.IsWorking = true;
            Debug.Log("Network is working ");
            // A missing user, or one with a null or empty id, counts as new, so an account is
            // created; Update logs it in once creation reports done.
            if (AVUser.CurrentUser == null
                || AVUser.CurrentUser.ObjectId == null
                || AVUser.CurrentUser.ObjectId == string.Empty)
            {
                GameController.NetData.CreateUser();
            }
            else
            {
                GameController.NetData.UserLogin();
            }
        }
    }

    private void InitUI()
    {
        loadingBar.size = 0;
        m_targetVal = 0.2f;
        m_finishLoading = false;
        loadingText.text = LocalizationManager.GetTermTranslation("NET_LAODING1");
    }

    private void Update()
    {
        if (m_finishLoading)
        {
            return;
        }

        // The bar grows by 0.3 per second while at or below the target, so it may pass the target
        // by one frame's step. Going from 0 to 1 takes about 3.3 seconds.
        if (loadingBar.size <= m_targetVal)
        {
            loadingBar.size += Time.deltaTime * 0.3f;
        }
        if (loadingBar.size >= 1 && !m_finishLoading)
        {
            OnCompleteLoading();
        }

        //Wait network Sync
        if (!GameController.NetData.IsWorking || (Time.time > 20f && m_targetVal < 0.4f))
        {
            // This runs when the network is down, or when more than 20 seconds have passed since
            // the game started and the target is still below 0.4. The target jumps to 1, so
            // loading finishes without waiting for the network.
            Debug.LogError("NetData Not working..");
            OnNetworkComplete();
            return;
        }

        if (GameController.NetData.HasCreatedUser
            && GameController.NetData.state == NetdataManager.NetState.CreateNew)
        {
            m_targetVal = 0.4f;
            loadingText.text = LocalizationManager.GetTermTranslation("NET_LAODING2");
            GameController.NetData.UserLogin();
        }

        if (GameController.NetData.HasLoggin
            && GameController.NetData.state == NetdataManager.NetState.Login)
        {
            loadingText.text = LocalizationManager.GetTermTranslation("NET_LAODING3");
            m_targetVal = 0.8f;

            // If the server copy has no exp, or the local exp is at least as high, local data is
            // saved to the server; otherwise the server copy is imported. For example, local 500
            // and server 300 saves, while local 200 and server 300 imports.
            if (!AVUser.CurrentUser.ContainsKey("exp")
                    || PlayData.Exp >= AVUser.CurrentUser.Get<int>("exp"))
            {
                StartCoroutine(GameController.NetData.SaveNetData());
            }
            else
            {
                PlayData.inst.ImportNetData(AVUser.CurrentUser, true);
            }

            GameController.NetData.GetNewsFeedList();
        }
        // Finishing the save ends the network part. The m_targetVal < 1 check stops this from
        // repeating once the target is 1.
        if (GameController.NetData.HasSaved && m_targetVal < 1f)
        {
            OnNetworkComplete();
        }

    }

    /// <summary>
    /// Returns true for carrier data or local network reachability. This reports the connection
    /// type only, not that a server answers.
    /// </summary>
    public static bool IsInternetConnection()
    {
        bool ifInternetConnection = false;
        if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork
            || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            ifInternetConnection = true;
        }
        return ifInternetConnection;
    }

    private void OnNetworkComplete()
    {
        m_targetVal = 1f;
        loadingText.text = LocalizationManager.GetTermTranslation("NET_LAODING3");
    }

    private void OnCompleteLoading()
    {
        Debug.Log("Loading Complete..");
        m_finishLoading = true;
        // A TutorialIndex of 0 sends the player into the tutorial. Otherwise build scene 1 is
        // loaded.
        if (GameController.Data.TutorialIndex == 0)
        {
            LoadTutorial();
        }
        else
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(1);
        }
    }

    private void LoadTutorial()
    {
        // Sets a default nickname and selects level 0 of CHAPTER1 in tutorial mode before loading
        // build scene 2.
        PlayData.NickName = "Commander";
        GameController.Game.levelDirection = GameManager.DIRECTION.TUTORIAL;
        GameController.Game.chapterSelected = "CHAPTER1";
        GameController.Game.levelSelected = 0;
        UnityEngine.SceneManagement.SceneManager.LoadScene(2);
    }
}
