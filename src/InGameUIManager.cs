using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The battle screen's hub: one panel is current at a time, Goto dismisses it and brings in the
/// next. The tutorial and the super weapon's spawn mask open over the current panel.
/// </summary>
public class InGameUIManager : MonoBehaviour
{
    public static InGameUIManager Instance;

    public RectTransform CanvasRect;

    public GameUI gameUI;
    public BaseUI pauseUI;
    public BaseUI helpUI;
    public MissionUI missionUI;
    public ResultUI resultUI;
    public SpawnMaskUI spawnMaskUI;
    public InGameTutorialUI tutorialUI;

    private BaseUI m_CurrentUI;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        GotoGameUI();
        tutorialUI.gameObject.SetActive(GameController.Game.levelDirection == GameManager.DIRECTION.TUTORIAL);
        StartCoroutine(StartGame());
    }

    void OnEnable()
    {
        GameManager.OnGameEnd += GameManager_OnGameEnd;
    }

    void OnDisable()
    {
        GameManager.OnGameEnd -= GameManager_OnGameEnd;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    /// <summary>
    /// Camps list themselves in their Start, so the game starts one frame after the scene.
    /// </summary>
    IEnumerator StartGame()
    {
        yield return null;
        GameController.Game.StartGame();
    }

    private void BringIn(BaseUI panel)
    {
        if (m_CurrentUI != null && m_CurrentUI != panel)
        {
            m_CurrentUI.OnDismiss();
        }
        m_CurrentUI = panel;
        panel.OnBringIn();
    }

    public void GotoGameUI()
    {
        Time.timeScale = 1;
        BringIn(gameUI);
    }

    public void GotoPauseUI()
    {
        BringIn(pauseUI);
        Time.timeScale = 0;
    }

    public void GotoHelpUI()
    {
        BringIn(helpUI);
    }

    public void GotoMissionUI()
    {
        BringIn(missionUI);
    }

    public void PopSpawnWeapon(SuperWeapon weapon)
    {
        spawnMaskUI.Init(weapon);
    }

    /// <summary>
    /// Blocking turns off every button of the panel; the tutorial then turns on the one it points
    /// at.
    /// </summary>
    public void BlockUI(BaseUI panel, bool ifShouldBlock)
    {
        foreach (Button button in panel.GetComponentsInChildren<Button>(true))
        {
            button.interactable = !ifShouldBlock;
        }
    }

    public void BlockCurrentUI(bool ifShouldBlock)
    {
        BlockUI(m_CurrentUI, ifShouldBlock);
    }

    void GameManager_OnGameEnd(bool ifWin)
    {
        spawnMaskUI.gameObject.SetActive(false);
        BringIn(resultUI);
        resultUI.UpdateUI(ifWin);
    }
}
