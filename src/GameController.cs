/*
 * One hub that outlives scene loads, caches the game's manager components from its own GameObject
 * and exposes them through static properties. Awake records the instance, caches each manager,
 * sets the frame rate, chooses a localization language from the system language and loads saved
 * play data. Start then fills BaseData's layer numbers and scan masks. Every static accessor reads
 * through Instance, so it throws NullReferenceException if used before Awake has run. PlayVSGame
 * flags the game manager for versus mode before loading the Game scene.
 */
using UnityEngine;
using LeanCloud;
using yIRC;
using FullSerializer;
using SimpleJSON;

public class GameController : MonoBehaviour {
    /// <summary>
    /// Assigned in Awake; a second GameController running Awake would replace it.
    /// </summary>
    public static GameController Instance;

    private DataManager       m_DataManager;
    private ArmyManager       m_ArmyManager;
    private AssetManager      m_AssetManager;
    private BuildingManager   m_BuildingManager;
    private FactoryManager    m_FactoryManager;
    private TechManager       m_TechManager;
    private GameManager       m_GameManager;
    private SoundManager      m_SoundManager;
    private TaskManager       m_TaskManager;
    private NetdataManager    m_NetManager;
    private NewsManager       m_NewsManager;
    private IAPManager        m_IAPManager;
    private AdManager         m_AdManager;
    private NotificationManager m_NotifManager;

    private int m_SelectedChapter;
    private int m_SelectedLevel;

    /// <summary>
    /// GetComponent returns null when a component is missing, so an accessor returns null if its
    /// manager isn't on the same GameObject.
    /// </summary>
    public static DataManager Data {
        get { return Instance.m_DataManager; }
    }

    public static ArmyManager Army {
        get { return Instance.m_ArmyManager; }
    }

    public static AssetManager Asset {
        get { return Instance.m_AssetManager; }
    }

    public static BuildingManager Building {
        get { return Instance.m_BuildingManager; }
    }

    public static FactoryManager Factory {
        get { return Instance.m_FactoryManager; }
    }

    public static TechManager Tech {
        get { return Instance.m_TechManager; }
    }

    public static SoundManager Sound  {
        get { return Instance.m_SoundManager; }
    }

    public static GameManager Game {
        get { return Instance.m_GameManager; }
    }

    public static TaskManager Task  {
        get { return Instance.m_TaskManager; }
    }

    public static NetdataManager NetData  {
        get { return Instance.m_NetManager; }
    }

    public static NewsManager News {
        get { return Instance.m_NewsManager; }
    }

    public static IAPManager IAP {
        get { return Instance.m_IAPManager; }
    }

    public static AdManager AD {
        get { return Instance.m_AdManager; }
    }

    public static NotificationManager Notif {
        get { return Instance.m_NotifManager; }
    }

    public static int SelectedChapter {
        get { return Instance.m_SelectedChapter; }
    }

    public static int SelectedLevel {
        get { return Instance.m_SelectedLevel; }
    }

    /// <summary>
    /// Unity runs every Awake before any Start in the loaded scene, so other components' Start
    /// methods can already use the static accessors.
    /// </summary>
    void Awake() {
        Instance = this;
        m_DataManager       = GetComponent<DataManager>();
        m_ArmyManager       = GetComponent<ArmyManager>();
        m_AssetManager      = GetComponent<AssetManager>();
        m_BuildingManager   = GetComponent<BuildingManager>();
        m_FactoryManager    = GetComponent<FactoryManager>();
        m_TechManager       = GetComponent<TechManager>();
        m_GameManager       = GetComponent<GameManager>();
        m_SoundManager      = GetComponent<SoundManager>();
        m_TaskManager       = GetComponent<TaskManager>();
        m_NetManager        = GetComponent<NetdataManager>();
        m_NewsManager        = GetComponent<NewsManager>();
        m_IAPManager         = GetComponent<IAPManager>();
        m_AdManager         = GetComponent<AdManager>();
        m_NotifManager      = GetComponent<NotificationManager>();

        Application.targetFrameRate = 60;

        // Japanese maps to "Japanese"; the generic, simplified and traditional Chinese variants
        // all map to "Chinese"; any other system language falls back to "English".
        if (Application.systemLanguage == SystemLanguage.Japanese) {
            I2.Loc.LocalizationManager.CurrentLanguage = "Japanese";
        } else if (Application.systemLanguage == SystemLanguage.Chinese) {
            I2.Loc.LocalizationManager.CurrentLanguage = "Chinese";
        } else if (Application.systemLanguage == SystemLanguage.ChineseSimplified) {
            I2.Loc.LocalizationManager.CurrentLanguage = "Chinese";
        } else if (Application.systemLanguage == SystemLanguage.ChineseTraditional) {
            I2.Loc.LocalizationManager.CurrentLanguage = "Chinese";
        } else {
            I2.Loc.LocalizationManager.CurrentLanguage = "English";
        }

        // Applies the chosen language to localized components that already exist in the scene.
        I2.Loc.LocalizationManager.LocalizeAll(false);

        // Keeps this object and its managers alive across scene loads, which PlayVSGame's scene
        // switch depends on.
        DontDestroyOnLoad(this.gameObject);

        // Called after the managers are cached, so the load can reach them through the static
        // accessors.
        PlayData.inst.LoadData();
    }

    void Start() {
        BaseData.LAYER_VALUE_CAMP = LayerMask.NameToLayer("Camp");
        BaseData.LAYER_VALUE_A = LayerMask.NameToLayer("A");
        BaseData.LAYER_VALUE_B = LayerMask.NameToLayer("B");
        BaseData.LAYER_VALUE_TERRAIN = LayerMask.NameToLayer("Terrain");
        BaseData.LAYER_VALUE_MISSILE = LayerMask.NameToLayer("Missile");
        BaseData.LAYER_VALUE_UI = LayerMask.NameToLayer("GUI");
        BaseData.LAYER_VALUE_IGNORE = LayerMask.NameToLayer("Ignore Raycast");
        // These are bit masks rather than layer numbers: layer 8 becomes 1 << 8 = 256, the form
        // Physics raycast and overlap calls take as a layer mask.
        BaseData.SCAN_LAYER_A = 1 << LayerMask.NameToLayer("A");
        BaseData.SCAN_LAYER_B = 1 << LayerMask.NameToLayer("B");
        BaseData.SCAN_LAYER_TERRAIN = 1 << LayerMask.NameToLayer("Terrain");
    }

    /// <summary>
    /// isVS is set before the load so the Game scene can read it; the game manager survives the
    /// load because this object does.
    /// </summary>
    public void PlayVSGame() {
        Game.isVS = true;
        UnityEngine.SceneManagement.SceneManager.LoadScene("Game");
    }
}
