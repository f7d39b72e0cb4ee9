/*
 * Builds the battle scene's objects in code: two cameras, a bullet manager wired to its bullet and
 * muzzle-flash prefabs, and one canvas that carries the message, health and in-game UI managers
 * with all their panels. Build calls BuildCameras first because the UI camera it returns is later
 * handed to the minimap. The game UI, the panels and the tutorial are then hung on the one
 * InGameUIManager. Every root object is switched on only after its components and references are
 * set, so each component's Awake finds its fields already filled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Scene 2 ("Game"): the battle. The main camera's ModelCamera loads the level's terrain (teams,
    /// camps, bases); the canvas holds InGameUIManager and its panels.
    /// </summary>
    public static partial class BattleScene
    {
        public static void Build()
        {
            // The returned UI camera is needed further down by the minimap, so the cameras must be
            // built before BuildGameUI runs.
            Camera uiCamera = BuildCameras();
            GameObject bullets = Host.Build.Root("BulletManager");
            BulletManager bulletManager = bullets.AddComponent<BulletManager>();
            bulletManager.shortBulletRef = Prefabs.ShortBullet.GetComponent<Bullet>();
            bulletManager.longBulletRef = Prefabs.LongBullet.GetComponent<Bullet>();
            bulletManager.gunFireRef = Prefabs.GunFire.GetComponent<SpriteRenderer>();
            // This is activated only after all three prefab references are assigned, so the
            // manager never runs with any of them empty.
            bullets.SetActive(true);

            GameObject canvas = Host.Build.Root("Canvas", true);
            // Canvas requires a RectTransform, and Unity puts one in place when Canvas is added;
            // the RectTransform cast for CanvasRect below depends on this line coming first.
            canvas.AddComponent<Canvas>();
            // MessageManager's Awake reads textMessage and hides it, so the text must be assigned
            // before the canvas is activated at the end.
            MessageManager messages = canvas.AddComponent<MessageManager>();
            messages.textMessage = Host.Build.Part<Text>(canvas.transform, "textMessage");
            HealthManager health = canvas.AddComponent<HealthManager>();
            health.healthBarPref = Prefabs.HealthBar;
            health.barsTrans = Host.Build.Child(canvas.transform, "Bars").transform;
            InGameUIManager ui = canvas.AddComponent<InGameUIManager>();
            ui.CanvasRect = (RectTransform)canvas.transform;
            // Order matters only in that all three helpers fill fields of the same
            // InGameUIManager, and the canvas stays unactivated until they are done.
            BuildGameUI(canvas.transform, ui, uiCamera);
            BuildPanels(canvas.transform, ui);
            BuildTutorial(canvas.transform, ui);
            canvas.SetActive(true);
        }

        /// <summary>
        /// The main camera, whose ModelCamera loads the terrain in its Awake (so TeamA and TeamB are
        /// awake before anything else starts), and the UI camera the minimap reads taps with.
        /// </summary>
        static Camera BuildCameras()
        {
            GameObject uiObj = Host.Build.Root("UICamera");
            uiObj.transform.position = new Vector3(0, 0, -10);
            Camera uiCamera = uiObj.AddComponent<Camera>();
            // orthographicSize is half the view's height in world units. With a screen height of
            // 640, the size is 320 and the view is 640 units tall, which gives one world unit per
            // pixel vertically.
            uiCamera.orthographicSize = Engine.ScreenHeight / 2f;
            // A camera with a higher depth renders later. With depth 1, the UI draws over the main
            // camera, whose depth is left at its default.
            uiCamera.depth = 1;
            uiObj.SetActive(true);

            GameObject cam = Host.Build.Root("Main Camera");
            // The tag is what lets Camera.main return this camera, and FxManager.ShakeCamera
            // shakes it through Camera.main.
            cam.tag = "MainCamera";
            cam.transform.position = new Vector3(0, 100, -10);
            cam.AddComponent<Camera>().orthographicSize = 120;
            ModelCamera model = cam.AddComponent<ModelCamera>();
            model.bgFarRenderer = Host.Build.Part<SpriteRenderer>(cam.transform, "BG_Far");
            model.uiCamera = uiCamera;
            cam.SetActive(true);
            return uiCamera;
        }

        /// <summary>The main panel: deploy bar, top bar, super weapon button and minimap.</summary>
        static void BuildGameUI(Transform canvas, InGameUIManager ui, Camera uiCamera)
        {
            ui.gameUI = Host.Build.Part<GameUI>(canvas, "GameUI");
            Transform game = ui.gameUI.transform;
            BottomBarUI bottom = ui.gameUI.bottomBarUI;
            bottom.armyButtonPref = Prefabs.ArmyButton;
            Host.Build.Button(bottom.transform, "Pause", bottom.OnTapPause);
            Host.Build.Button(bottom.transform, "Help", bottom.OnTapQA);

            // The button is made with no listener, because its handler belongs to the AddSuperUI
            // that is only added to the button's own object on the next line.
            Button superButton = Host.Build.Button(game, "AddSuper", null);
            AddSuperUI super = superButton.gameObject.AddComponent<AddSuperUI>();
            Host.Build.Wire(super);
            superButton.onClick.AddListener(super.OnTapButton);

            GameObject map = Host.Build.Child(ui.gameUI.topBarUI.radarRect, "MiniMap");
            // The minimap sits 300 units above the centre of the top bar's radar rect.
            map.transform.localPosition = new Vector3(0, 300, 0);
            MiniMap mini = map.AddComponent<MiniMap>();
            mini.uiCamera = uiCamera;
            Host.Build.Wire(mini);
            // lEdge and rEdge are read only after Wire(mini). At -100 and +100 they mark a span
            // 200 units wide, centred on the minimap.
            mini.lEdge.localPosition = new Vector3(-100, 0, 0);
            mini.rEdge.localPosition = new Vector3(100, 0, 0);
            GameObject points = Host.Build.Child(map.transform, "MeshTest");
            points.AddComponent<MeshFilter>();
            points.AddComponent<MeshRenderer>();
            points.AddComponent<MeshTest>();
        }

        /// <summary>Pause, help, objectives, result and the super weapon's target mask.</summary>
        static void BuildPanels(Transform canvas, InGameUIManager ui)
        {
            // Panel leaves each of these inactive. Pause and help both go back to the game through
            // ui.GotoGameUI, while mission and result use their own handlers.
            ui.pauseUI = Panel<BaseUI>(canvas, "PauseUI");
            Host.Build.Button(ui.pauseUI.transform, "Resume", ui.GotoGameUI);
            ui.helpUI = Panel<BaseUI>(canvas, "HelpUI");
            Host.Build.Button(ui.helpUI.transform, "Close", ui.GotoGameUI);
            ui.missionUI = Panel<MissionUI>(canvas, "MissionUI");
            Host.Build.Button(ui.missionUI.transform, "Close", ui.missionUI.OnTapClose);
            // The extra arguments after the name are passed through unchanged to Host.Build.Wire
            // for this panel.
            ui.resultUI = Panel<ResultUI>(canvas, "ResultUI", "imageStars", 3);
            ui.resultUI.armyUpgradePref = Prefabs.ArmyUpgrade;
            Host.Build.Button(ui.resultUI.transform, "Back", ui.resultUI.OnTapBack);
            ui.spawnMaskUI = Panel<SpawnMaskUI>(canvas, "SpawnMaskUI");
        }

        /// <summary>The battle tutorial, wired and off; InGameUIManager turns it on for the tutorial level.</summary>
        static void BuildTutorial(Transform canvas, InGameUIManager ui)
        {
            ui.tutorialUI = Panel<InGameTutorialUI>(canvas, "InGameTutorialUI", "arrowMask");
            // The tutorial panel and its ArrowMask hold references to each other, and both links
            // are set here before Wire runs on the mask.
            ArrowMask mask = Host.Build.Child(ui.tutorialUI.transform, "arrowMask").AddComponent<ArrowMask>();
            mask.tutorialUI = ui.tutorialUI;
            ui.tutorialUI.arrowMask = mask;
            Host.Build.Wire(mask);
            // arrowRect is used only after Wire(mask), and its image is the sprite named "arrow".
            mask.arrowRect.gameObject.AddComponent<Image>().sprite = Host.Build.Sprite("arrow");
            // The Button sits on the mask object itself, so a tap anywhere on the mask calls
            // OnTapMask.
            mask.gameObject.AddComponent<Button>().onClick.AddListener(mask.OnTapMask);
        }

        /// <summary>
        /// Creates a named child of the canvas, deactivates it, and only then adds the component.
        /// Unity does not call Awake on a component of an inactive object until the object is
        /// activated, so each panel first wakes when it is shown, as MissionUI.OnBringIn does. The
        /// wiring arguments go to Host.Build.Wire as they are.
        /// </summary>
        static T Panel<T>(Transform canvas, string name, params object[] wiring) where T : Component
        {
            GameObject go = Host.Build.Child(canvas, name);
            go.SetActive(false);
            T panel = go.AddComponent<T>();
            Host.Build.Wire(panel, wiring);
            return panel;
        }
    }
}
