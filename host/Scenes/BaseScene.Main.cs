/*
 * Builds the base screen of the out-game UI in code and stores each piece on the OutGameUIManager:
 * the main panel with its top and bottom bars, the base map, the upgrade, army and tech panels,
 * and a set of popups. The base map is the one part made as its own root object, using
 * SpriteRenderers and TextMeshPro labels instead of canvas UI. Each builder follows the same
 * pattern: create the object, add the component, add children and buttons whose listeners point at
 * that component, then call Host.Build.Wire on it. Repeated list items (army, tech, reward
 * effects, army counts, progress bars) are prefabs made through Engine.BuildAsset factories.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    public static partial class BaseScene
    {
        /// <summary>
        /// The main panel and its bars, the base map (BuildingUI, a world object outside the canvas), the
        /// upgrade, army and tech panels, the reward popups, login reward, wheel, slots, info and notice.
        /// </summary>
        static partial void BuildBase(Transform canvas, OutGameUIManager ui)
        {
            // The click sound is an AudioClip created in code that carries only the name Click.
            ui.clickClip = new AudioClip { name = "Click" };
            ui.mainUI = BuildMainUI(canvas);
            // This is built between the canvas panels but is not placed under the canvas; BuildMap
            // takes no parent.
            ui.buildingUI = BuildMap();
            ui.upgradeUI = BuildUpgradeUI(canvas);
            ui.armyUI = BuildArmyUI(canvas);
            ui.techUI = BuildTechUI(canvas);

            RewardPopup reward = Panel<RewardPopup>(canvas, "RewardPopup");
            // getButton is stored on the popup, and the Text child created under it is its label.
            reward.getButton = Host.Build.Button(reward.transform, "getButton", reward.OnTapGet);
            Host.Build.Part<Text>(reward.getButton.transform, "Text");
            Host.Build.Button(reward.transform, "Close", reward.OnTapClose);
            Host.Build.Wire(reward);
            ui.rewardPopup = reward;

            ui.rewardFxUI = Panel<RewardFxUI>(canvas, "RewardFxUI");
            // Each reward effect is a UI object carrying an Image, a RewardFxItem and a Text
            // child. RewardFxUI receives only the prefab.
            ui.rewardFxUI.rewardPref = Engine.BuildAsset(() =>
            {
                GameObject item = new GameObject("RewardFx", typeof(RectTransform));
                item.AddComponent<Image>();
                item.AddComponent<RewardFxItem>();
                Host.Build.Part<Text>(item.transform, "Text");
                return item;
            });

            ui.loginRewardObj = Hidden(canvas, "loginRewardObj");
            // Day rewards come from two parallel arrays indexed by day minus one; for example,
            // Day4 gets EXP with amount "100". The loop runs over types, so amounts needs at least
            // as many entries. The amounts stay strings here.
            RewardType[] types = { RewardType.GOLD, RewardType.GEMS, RewardType.GOLD, RewardType.EXP, RewardType.GEMS, RewardType.LEADERSHIP, RewardType.GOLD, RewardType.GEMS };
            string[] amounts = { "200", "10", "500", "100", "20", "30", "1000", "50" };
            ui.loginItems = new UILoginItem[types.Length];
            for (int i = 0; i < types.Length; i++)
            {
                // Tiles are named Day1 to Day8 under the hidden login object, and ui.loginItems
                // keeps them in the same order.
                GameObject tile = Host.Build.Child(ui.loginRewardObj.transform, "Day" + (i + 1));
                tile.AddComponent<Image>();
                UILoginItem item = tile.AddComponent<UILoginItem>();
                item.rewardType = types[i];
                item.rewardAmount = amounts[i];
                Host.Build.Wire(item);
                ui.loginItems[i] = item;
            }
            // A single claim button serves all days, and its click goes to the manager rather than
            // to a tile.
            Host.Build.Button(ui.loginRewardObj.transform, "Claim", ui.OnTapLoginReward);

            ui.wheelObj = Hidden(canvas, "wheelObj");
            // The wheel timer object carries both a Text and the WheelTimerUI that the manager
            // keeps.
            GameObject timer = Host.Build.Child(ui.wheelObj.transform, "wheelTimerUI");
            timer.AddComponent<Text>();
            ui.wheelTimerUI = timer.AddComponent<WheelTimerUI>();
            Host.Build.Button(ui.wheelObj.transform, "Close", ui.OnTapCloseWheel);
            ui.slotsObj = Hidden(canvas, "slotsObj");
            Host.Build.Button(ui.slotsObj.transform, "Close", ui.OnTapCloseSlots);
            ui.infoObj = Hidden(canvas, "infoObj");
            ui.textInfo = Host.Build.Part<Text>(ui.infoObj.transform, "textInfo");
            Host.Build.Button(ui.infoObj.transform, "Close", ui.OnTapCloseInfo);
            // The notification line is a bare Text panel directly under the canvas.
            ui.textNotification = Panel<Text>(canvas, "textNotification");
        }

        /// <summary>A plain object, hidden until shown.</summary>
        static GameObject Hidden(Transform parent, string name)
        {
            GameObject go = Host.Build.Child(parent, name);
            go.SetActive(false);
            return go;
        }

        /// <summary>
        /// Builds exactly three tabs named tab1 to tab3, each a button whose Image and Text child
        /// are stored at the same index, with clicks going to OnTapTab1-3 on the TabUI. The
        /// upgrade, army, tech and profile panels all use it.
        /// </summary>
        static TabUI Tabs(Transform parent)
        {
            TabUI tabs = Host.Build.Child(parent, "tabUI").AddComponent<TabUI>();
            // These array sizes, the taps array and the loop bound must all stay at 3 together, or
            // an index goes out of range.
            tabs.imageTabs = new Image[3];
            tabs.textTabs = new Text[3];
            System.Action[] taps = { tabs.OnTapTab1, tabs.OnTapTab2, tabs.OnTapTab3 };
            for (int i = 0; i < 3; i++)
            {
                Button tab = Host.Build.Button(tabs.transform, "tab" + (i + 1), taps[i]);
                tabs.imageTabs[i] = tab.GetComponent<Image>();
                tabs.textTabs[i] = Host.Build.Part<Text>(tab.transform, "Text");
            }
            return tabs;
        }

        static MainUI BuildMainUI(Transform canvas)
        {
            MainUI main = Panel<MainUI>(canvas, "MainUI");
            Transform t = main.transform;
            OutTopBarUI top = Host.Build.Child(t, "topUI").AddComponent<OutTopBarUI>();
            top.freeObj = Host.Build.Button(top.transform, "freeObj", top.OnTapFreeGems).gameObject;
            top.taskBudge = Host.Build.Child(top.transform, "taskBudge");
            top.taskCount = Host.Build.Part<Text>(top.taskBudge.transform, "taskCount");
            top.messageBudge = Host.Build.Child(top.transform, "messageBudge");
            top.messageCount = Host.Build.Part<Text>(top.messageBudge.transform, "messageCount");
            // Wire runs on the top bar before the Add, Task, Wheel and other buttons below are
            // created. Those buttons are only listened to and are not stored on OutTopBarUI.
            Host.Build.Wire(top);
            Host.Build.Button(top.transform, "AddGold", top.OnTapAddGold);
            Host.Build.Button(top.transform, "AddPetrol", top.OnTapAddPetrol);
            Host.Build.Button(top.transform, "AddGems", top.OnTapAddGems);
            Host.Build.Button(top.transform, "Task", top.OnTapTask);
            Host.Build.Button(top.transform, "Wheel", top.OnTapWheel);
            Host.Build.Button(top.transform, "Slots", top.OnTapSlots);
            Host.Build.Button(top.transform, "Message", top.OnTapMessage);
            Host.Build.Button(top.transform, "IAPPack", top.OnTapIAPPack);
            Host.Build.Button(top.transform, "Chat", top.OnTapChat);
            main.topUI = top;

            OutBottomBarUI bottom = Host.Build.Child(t, "bottomUI").AddComponent<OutBottomBarUI>();
            bottom.armyBarOpenObj = Host.Build.Button(bottom.transform, "armyBarOpenObj", bottom.OnTapArmyButton).gameObject;
            bottom.textTotalCount = Host.Build.Part<Text>(bottom.armyBarOpenObj.transform, "textTotalCount");
            // The army bar nests three rects: imageArmyBarRect holds armyContentRect, which holds
            // gridRect. The Close and GotoArmy buttons sit on the outer bar.
            bottom.imageArmyBarRect = (RectTransform)Host.Build.Child(bottom.transform, "imageArmyBarRect").transform;
            bottom.armyContentRect = (RectTransform)Host.Build.Child(bottom.imageArmyBarRect, "armyContentRect").transform;
            bottom.gridRect = (RectTransform)Host.Build.Child(bottom.armyContentRect, "gridRect").transform;
            Host.Build.Button(bottom.imageArmyBarRect, "Close", bottom.OnTapCloseArmyButton);
            Host.Build.Button(bottom.imageArmyBarRect, "GotoArmy", bottom.OnTapGotoArmy);
            // The campaign button sits on the bottom bar but calls MainUI.OnTapCampaign, not a
            // bottom bar handler.
            bottom.campaignRect = (RectTransform)Host.Build.Button(bottom.transform, "campaignRect", main.OnTapCampaign).transform;
            // The army count prefab is a root Image with a child Image and a child Text.
            bottom.armyCountItemPref = Engine.BuildAsset(() =>
            {
                GameObject item = new GameObject("ArmyCount", typeof(RectTransform));
                item.AddComponent<Image>();
                Host.Build.Part<Image>(item.transform, "Image");
                Host.Build.Part<Text>(item.transform, "Text");
                return item;
            });
            main.bottomUI = bottom;

            Host.Build.Button(t, "User", main.OnTapUser);
            // NewsWidgetUI is created under the panel but not stored on MainUI.
            Host.Build.Part<NewsWidgetUI>(t, "NewsWidgetUI");
            return main;
        }

        /// <summary>The base map: every building with its sprite, label and button, the build bar and the cars.</summary>
        static BuildingUI BuildMap()
        {
            GameObject root = Host.Build.Root("BuildingUI");
            BuildingUI map = root.AddComponent<BuildingUI>();
            // Buildings are world objects keyed by code, and each code also names the sprite, so
            // B1 loads the sprite B1.
            map.transCenter = Building(map, "B1", map.OnTapCenter);
            map.transArmy = Building(map, "B2", map.OnTapArmy);
            // The three oil wells take a selector instead of a handler, because the ResourceUI
            // that owns the handler is only created inside Resource.
            map.transResource1 = Resource(map, "B3-1", r => r.OnTapResource1);
            map.transResource2 = Resource(map, "B3-2", r => r.OnTapResource2);
            map.transResource3 = Resource(map, "B3-3", r => r.OnTapResource3);
            map.transScience = Building(map, "B4", map.OnTapScience);
            map.transWarehouse = Building(map, "B5", map.OnTapWarehouse);
            map.transBasecamp = Building(map, "B6", map.OnTapBaseCamp);
            map.transRank = Building(map, "Rank", map.OnTapRank);
            // The watch tower gets a Button but no listener, so a tap on it is not handled here.
            map.transWatchTower = Building(map, "B7", null);
            // The Rank building's label is set from the RANK translation; passing true lets
            // GetComponentInChildren find the label even when it is inactive.
            map.transRank.GetComponentInChildren<TextMeshPro>(true).text = I2.Loc.LocalizationManager.GetTermTranslation("RANK");

            // The build bar is a child of the map root rather than the canvas, and each of its
            // buttons gets a TextMeshPro label through BarButton.
            BuildBarUI bar = Panel<BuildBarUI>(root.transform, "buildBarUI");
            bar.infoButtonObj = BarButton(bar, "infoButtonObj", bar.OnTapInfo);
            bar.upgradeButtonObj = BarButton(bar, "upgradeButtonObj", bar.OnTapUpgrade);
            bar.speedCollectButtonObj = BarButton(bar, "speedCollectButtonObj", bar.OnTapSpeedCollect);
            bar.speedBuildButtonObj = BarButton(bar, "speedBuildButtonObj", bar.OnTapSpeedBuild);
            bar.armyButtonObj = BarButton(bar, "armyButtonObj", bar.OnTapArmy);
            bar.techButtonObj = BarButton(bar, "techButtonObj", bar.OnTapTech);
            bar.vsButtonObj = BarButton(bar, "vsButtonObj", bar.OnTapVS);
            bar.rankButtonObj = BarButton(bar, "rankButtonObj", bar.OnTapRank);
            map.buildBarUI = bar;

            // The progress bar prefab is a plain GameObject, with no RectTransform, carrying only
            // ProgressBarUI.
            map.progressBarPref = Engine.BuildAsset(() =>
            {
                GameObject progressBar = new GameObject("ProgressBar");
                Host.Build.Wire(progressBar.AddComponent<ProgressBarUI>());
                return progressBar;
            });
            // The car and plane are world sprites under the map root; only their Transforms are
            // kept, along with two car sprites.
            map.carTrans = Host.Build.Part<SpriteRenderer>(root.transform, "carTrans").transform;
            map.planeTrans = Host.Build.Part<SpriteRenderer>(root.transform, "planeTrans").transform;
            map.spriteCar1 = Host.Build.Sprite("car1");
            map.spriteCar2 = Host.Build.Sprite("car2");
            // Wire is given two named groups with counts: path1Trans with 3 and path2Trans with 4.
            Host.Build.Wire(map, "path1Trans", 3, "path2Trans", 4);
            // The root is activated only after every building, the bar and the prefabs are
            // attached.
            root.SetActive(true);
            return map;
        }

        /// <summary>
        /// Creates one building under the map: a SpriteRenderer showing the sprite of the same
        /// code, a Button that gets tap only when tap is not null, and a TextMeshPro child named
        /// Text. Resource passes null and adds its own listener afterwards.
        /// </summary>
        static Transform Building(BuildingUI map, string code, UnityAction tap)
        {
            GameObject building = Host.Build.Child(map.transform, code);
            building.AddComponent<SpriteRenderer>().sprite = Host.Build.Sprite(code);
            Button button = building.AddComponent<Button>();
            if (tap != null)
            {
                button.onClick.AddListener(tap);
            }
            Host.Build.Part<TextMeshPro>(building.transform, "Text");
            return building.transform;
        }

        /// <summary>An oil well: its tap collects when ready, else opens the build bar (ResourceUI).</summary>
        static Transform Resource(BuildingUI map, string code, System.Func<ResourceUI, UnityAction> tap)
        {
            // Null is passed here so that the building's only click listener is the ResourceUI
            // handler added below.
            Transform building = Building(map, code, null);
            ResourceUI resource = building.gameObject.AddComponent<ResourceUI>();
            // The collect marker is a child SpriteRenderer with the collect sprite, and ResourceUI
            // keeps its GameObject.
            SpriteRenderer collect = Host.Build.Part<SpriteRenderer>(building, "collectObj");
            collect.sprite = Host.Build.Sprite("collect");
            resource.collectObj = collect.gameObject;
            // tap(resource) picks which ResourceUI handler to listen with; for example, B3-2 gets
            // OnTapResource2.
            building.GetComponent<Button>().onClick.AddListener(tap(resource));
            return building;
        }

        /// <summary>
        /// Builds a bar button with a world-space TextMeshPro label and returns its GameObject for
        /// BuildBarUI to store.
        /// </summary>
        static GameObject BarButton(BuildBarUI bar, string name, System.Action tap)
        {
            Button button = Host.Build.Button(bar.transform, name, tap);
            Host.Build.Part<TextMeshPro>(button.transform, "Text");
            return button.gameObject;
        }

        static UpgradeUI BuildUpgradeUI(Transform canvas)
        {
            UpgradeUI up = Panel<UpgradeUI>(canvas, "UpgradeUI");
            // There are four cost rows; the five arrays below are parallel and indexed by row, and
            // CheckedArr starts as all false.
            int rows = 4;
            up.upInfoObjArr = new GameObject[rows];
            up.textCostArr = new Text[rows];
            up.imageIconArr = new Image[rows];
            up.imageIsOkArr = new Image[rows];
            up.CheckedArr = new bool[rows];
            for (int i = 0; i < rows; i++)
            {
                // Rows are named upInfo0 to upInfo3, zero-based, unlike the 1-based names used
                // elsewhere in these builders.
                Transform row = (up.upInfoObjArr[i] = Host.Build.Child(up.transform, "upInfo" + i)).transform;
                up.textCostArr[i] = Host.Build.Part<Text>(row, "textCost");
                up.imageIconArr[i] = Host.Build.Part<Image>(row, "imageIcon");
                up.imageIsOkArr[i] = Host.Build.Part<Image>(row, "imageIsOk");
            }
            // The progress text and the SpeedUp button are created only under row 0, not under the
            // other rows.
            up.progressText = Panel<ProgressTextUI>(up.upInfoObjArr[0].transform, "progressText");
            Host.Build.Wire(up.progressText);
            Host.Build.Button(up.upInfoObjArr[0].transform, "SpeedUp", up.OnTapSpeedUpUpgrading);
            // Both upgrade buttons are stored as Buttons, with their cost and time labels as
            // children.
            up.buttonUpgradeGems = Host.Build.Button(up.transform, "buttonUpgradeGems", up.OnTapUpgradeGems);
            up.textSpeedupCost = Host.Build.Part<Text>(up.buttonUpgradeGems.transform, "textSpeedupCost");
            up.buttonUpgradeTime = Host.Build.Button(up.transform, "buttonUpgradeTime", up.OnTapUpgradeTime);
            up.textUpgradeTime = Host.Build.Part<Text>(up.buttonUpgradeTime.transform, "textUpgradeTime");
            up.tabUI = Tabs(up.transform);
            Host.Build.Button(up.transform, "Close", up.OnTapClose);
            Host.Build.Wire(up);
            return up;
        }

        static ArmyUI BuildArmyUI(Transform canvas)
        {
            ArmyUI army = Panel<ArmyUI>(canvas, "ArmyUI");
            Transform t = army.transform;
            army.tabUI = Tabs(t);
            army.scrollRect = Host.Build.Part<ScrollRect>(t, "scrollRect");
            // gridRect sits under the ScrollRect object, and the close button's RectTransform is
            // kept on ArmyUI.
            army.gridRect = (RectTransform)Host.Build.Child(army.scrollRect.transform, "gridRect").transform;
            army.closeRect = (RectTransform)Host.Build.Button(t, "closeRect", army.OnTapClose).transform;

            // The build sub-panel is created inside ArmyUI and wired on its own before the army
            // panel is wired.
            BuildArmyUI build = Host.Build.Child(t, "buildArmyUI").AddComponent<BuildArmyUI>();
            build.goldObj = Host.Build.Child(build.transform, "goldObj");
            build.textGold = Host.Build.Part<Text>(build.goldObj.transform, "textGold");
            build.goldTotalObj = Host.Build.Child(build.transform, "goldTotalObj");
            build.textGoldTotal = Host.Build.Part<Text>(build.goldTotalObj.transform, "textGoldTotal");
            build.buildButtonRect = (RectTransform)Host.Build.Button(build.transform, "buildButtonRect", build.OnTapDone).transform;
            Host.Build.Button(build.transform, "More", build.OnTapMore);
            Host.Build.Button(build.transform, "Less", build.OnTapLess);
            Host.Build.Button(build.transform, "Close", build.OnTapClose);
            Host.Build.Wire(build);
            army.buildArmyUI = build;

            // In the army item prefab, the build state (buildObj with its button) and the
            // in-progress state (buildingObj with speed-up, time and stop) are sibling children.
            // Its buttons are made with PrefabButton.
            army.ArmyItemPref = Engine.BuildAsset(() =>
            {
                GameObject go = new GameObject("ArmyItem", typeof(RectTransform));
                go.AddComponent<Image>();
                ArmyItemUI item = go.AddComponent<ArmyItemUI>();
                // textLevel sits under an intermediate child named level.
                item.textLevel = Host.Build.Part<Text>(Host.Build.Child(go.transform, "level").transform, "textLevel");
                item.buildObj = Host.Build.Child(go.transform, "buildObj");
                item.buildButtonObj = PrefabButton(item.buildObj.transform, "buildButtonObj", item.OnTapBuild).gameObject;
                item.buildingObj = Host.Build.Child(go.transform, "buildingObj");
                item.speedUpRect = (RectTransform)PrefabButton(item.buildingObj.transform, "speedUpRect", item.OnTapSpeedUp).transform;
                item.textSpeedup = Host.Build.Part<Text>(item.speedUpRect, "textSpeedup");
                item.textTime = Host.Build.Part<Text>(item.buildingObj.transform, "textTime");
                PrefabButton(item.buildingObj.transform, "Stop", item.OnTapStop);
                Host.Build.Wire(item);
                return go;
            });
            Host.Build.Wire(army);
            return army;
        }

        static TechUI BuildTechUI(Transform canvas)
        {
            TechUI tech = Panel<TechUI>(canvas, "TechUI");
            tech.tabUI = Tabs(tech.transform);
            Host.Build.Button(tech.transform, "Close", tech.OnTapClose);
            // The tech item mirrors the army item, but has petrol and gold cost labels instead of
            // a level label. Its SpeedUp button's Text child is stored as textSpeedup.
            tech.TechItemPref = Engine.BuildAsset(() =>
            {
                GameObject go = new GameObject("TechItem", typeof(RectTransform));
                TechItemUI item = go.AddComponent<TechItemUI>();
                item.textPetrol = Host.Build.Part<Text>(Host.Build.Child(go.transform, "petrol").transform, "textPetrol");
                item.textGold = Host.Build.Part<Text>(Host.Build.Child(go.transform, "gold").transform, "textGold");
                item.buildObj = Host.Build.Child(go.transform, "buildObj");
                item.buildButtonObj = PrefabButton(item.buildObj.transform, "buildButtonObj", item.OnTapBuild).gameObject;
                item.buildingObj = Host.Build.Child(go.transform, "buildingObj");
                item.textSpeedup = Host.Build.Part<Text>(PrefabButton(item.buildingObj.transform, "SpeedUp", item.OnTapSpeedUp).transform, "textSpeedup");
                item.textTime = Host.Build.Part<Text>(item.buildingObj.transform, "textTime");
                PrefabButton(item.buildingObj.transform, "Stop", item.OnTapStop);
                Host.Build.Wire(item);
                return go;
            });
            Host.Build.Wire(tech);
            return tech;
        }
    }
}
