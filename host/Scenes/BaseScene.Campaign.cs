/*
 * Builds the campaign screens of the out-game UI in code: the chapter picker with its versus
 * search, the draggable level map with its popup, and the ranking panel. Each one is stored on the
 * OutGameUIManager. Each builder creates a panel under the canvas and adds child objects and
 * buttons whose click handlers point at that panel's own component. It assigns those objects into
 * the component's fields and then passes the component to Host.Build.Wire. Repeated items, such as
 * map nodes and rank rows, are prefabs made through Engine.BuildAsset factories rather than
 * objects placed in the scene.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public static partial class BaseScene
    {
        /// <summary>
        /// Minimum player level for each chapter, indexed by chapter minus one. Its length also
        /// sets how many chapter tiles are built, so chapter 3 needs level 10, and a seventh entry
        /// would add a seventh tile.
        /// </summary>
        static readonly int[] ChapterRequiredLevels = { 1, 5, 10, 15, 20, 25 };

        static partial void BuildCampaign(Transform canvas, OutGameUIManager ui)
        {
            ui.chapterUI = Chapters(canvas);
            ui.levelUI = LevelMap(canvas);
            ui.rankUI = Ranks(canvas);
        }

        /// <summary>Tab 1 holds chapters 1-3, tab 2 chapters 4-6, tab 3 the versus search.</summary>
        static ChapterUI Chapters(Transform canvas)
        {
            ChapterUI chapters = Panel<ChapterUI>(canvas, "chapterUI");
            Transform t = chapters.transform;
            chapters.imageTab1 = Tab(t, "imageTab1", chapters.OnTapTab1, "1-3");
            chapters.imageTab2 = Tab(t, "imageTab2", chapters.OnTapTab2, "4-6");
            chapters.imageTab3 = Tab(t, "imageTab3", chapters.OnTapTab3, "VS");
            // The badges are parented under the tab images, so the tabs must exist first. Only the
            // badge object is kept here; the Text that Badge returns is dropped.
            Badge(chapters.imageTab1.transform, "chap1CountObj", out chapters.chap1CountObj);
            Badge(chapters.imageTab2.transform, "chap2CountObj", out chapters.chap2CountObj);
            Badge(chapters.imageTab3.transform, "vsCountObj", out chapters.vsCountObj);
            Host.Build.Button(t, "close", chapters.OnTapClose);
            chapters.chap1Obj = Host.Build.Child(t, "chap1Obj");
            chapters.chap2Obj = Host.Build.Child(t, "chap2Obj");
            chapters.chapterItems = new ChapterItemUI[ChapterRequiredLevels.Length];
            // Tiles 1-3 (i from 0 to 2) go under chap1Obj and tiles 4-6 under chap2Obj, matching
            // the tab split. Any tile past the sixth would also land under chap2Obj.
            for (int i = 0; i < ChapterRequiredLevels.Length; i++)
            {
                chapters.chapterItems[i] = ChapterTile((i < 3 ? chapters.chap1Obj : chapters.chap2Obj).transform, i + 1);
            }
            chapters.chapVSObj = Host.Build.Child(t, "chapVSObj");
            chapters.vsMode = VersusSearch(chapters.chapVSObj.transform);
            Host.Build.Wire(chapters);
            return chapters;
        }

        static ChapterItemUI ChapterTile(Transform parent, int chapter)
        {
            // The button is made with no handler because the ChapterItemUI that receives the click
            // only exists after AddComponent. The listener is attached on the next line.
            ChapterItemUI item = Host.Build.Button(parent, "CHAPTER" + chapter, null).gameObject.AddComponent<ChapterItemUI>();
            item.GetComponent<Button>().onClick.AddListener(item.OnTapButton);
            item.chapterCode = "CHAPTER" + chapter;
            // chapter is 1-based, so CHAPTER4 reads ChapterRequiredLevels[3] and gets 15.
            item.requiredLevel = ChapterRequiredLevels[chapter - 1];
            // Every chapter gets the same three reward tiers: 500 gold, 1000 petrol and 50 gems,
            // each in its own array.
            item.reward1 = new[] { new GameReward(RewardType.GOLD, null, 500) };
            item.reward2 = new[] { new GameReward(RewardType.PETROL, null, 1000) };
            item.reward3 = new[] { new GameReward(RewardType.GEMS, null, 50) };
            Host.Build.Wire(item, "imageStars", 3);
            return item;
        }

        static VSModeUI VersusSearch(Transform parent)
        {
            VSModeUI vs = Host.Build.Child(parent, "vsMode").AddComponent<VSModeUI>();
            Transform t = vs.transform;
            vs.searchObj = Host.Build.Button(t, "searchObj", vs.OnTapSearch).gameObject;
            vs.startObj = Host.Build.Button(t, "startObj", vs.OnTapStart).gameObject;
            vs.restartObj = Host.Build.Button(t, "restartObj", vs.OnTapRestart).gameObject;
            vs.rewardObj = Host.Build.Child(t, "rewardObj");
            vs.textEnermyPetrol = Host.Build.Part<Text>(vs.rewardObj.transform, "textEnermyPetrol");
            vs.textEnermyGold = Host.Build.Part<Text>(vs.rewardObj.transform, "textEnermyGold");
            vs.spriteHeiying = Host.Build.Sprite("heiying");
            // The spinner Image is created with the searching sprite, but only its Transform is
            // handed to VSModeUI.
            Image spinner = Host.Build.Part<Image>(t, "searchTrans");
            spinner.sprite = Host.Build.Sprite("searching");
            vs.searchTrans = spinner.transform;
            Host.Build.Button(t, "close", vs.OnTapClose);
            Host.Build.Wire(vs);
            return vs;
        }

        /// <summary>The map (bgRect, dragged through its EventTrigger) with one spot per level, the star boxes and the popup.</summary>
        static LevelUI LevelMap(Transform canvas)
        {
            LevelUI map = Panel<LevelUI>(canvas, "levelUI");
            Transform t = map.transform;
            // Builds one node prefab per name in MAP_ICON, made by LevelNode with that name as the
            // button's name. Adding an enum member adds a prefab.
            map.nodePrefs = Array.ConvertAll(Enum.GetNames(typeof(MAP_ICON)), LevelNode);
            map.bgRect = (RectTransform)Host.Build.Child(t, "bgRect").transform;
            // The drag is hooked up through an EventTrigger on bgRect, so drag events delivered to
            // the map background reach map.OnDrag as BaseEventData.
            EventTrigger.Entry drag = new EventTrigger.Entry { eventID = EventTriggerType.Drag };
            drag.callback.AddListener(map.OnDrag);
            map.bgRect.gameObject.AddComponent<EventTrigger>().triggers.Add(drag);
            // Creates one spot per level, up to Constant.MAX_CHAPTER_LEVELS. The spots are
            // parented to bgRect, so they move with it when the map is dragged.
            map.nodes = new RectTransform[Constant.MAX_CHAPTER_LEVELS];
            for (int i = 0; i < map.nodes.Length; i++)
            {
                map.nodes[i] = (RectTransform)Host.Build.Child(map.bgRect, "node" + (i + 1)).transform;
                // Spots are spaced 120 apart, starting at -840: node1 sits at -840, node2 at -720
                // and node8 at 0.
                map.nodes[i].anchoredPosition = new Vector2(-840f + i * 120f, 0f);   // along the 1904-wide map
            }
            map.closeRect = (RectTransform)Host.Build.Button(t, "closeRect", map.OnTapClose).transform;
            map.rewardRect = (RectTransform)Host.Build.Child(t, "rewardRect").transform;
            // The three reward boxes map in order to OnTapReward1-3, and each box's textStars
            // label is stored at the same index in textBoxStars.
            Action[] boxes = { map.OnTapReward1, map.OnTapReward2, map.OnTapReward3 };
            map.textBoxStars = new Text[boxes.Length];
            for (int i = 0; i < boxes.Length; i++)
            {
                map.textBoxStars[i] = Host.Build.Part<Text>(Host.Build.Button(map.rewardRect, "box" + (i + 1), boxes[i]).transform, "textStars");
            }
            map.spriteBoxReady = Host.Build.Sprite("boxReady");
            map.spriteBoxNotReady = Host.Build.Sprite("boxNotReady");

            // The popup is a child of the level map panel, and its start and close buttons call
            // the popup's own handlers.
            map.levelPopup = Panel<LevelPopup>(t, "levelPopup");
            map.levelPopup.startRect = (RectTransform)Host.Build.Button(map.levelPopup.transform, "startRect", map.levelPopup.OnTapStart).transform;
            Host.Build.Button(map.levelPopup.transform, "close", map.levelPopup.OnTapClose);
            Host.Build.Wire(map.levelPopup);
            Host.Build.Wire(map);
            return map;
        }

        /// <summary>A node prefab: the button is the node; its listener points at the node, so a copy calls its own.</summary>
        static GameObject LevelNode(string icon)
        {
            return Engine.BuildAsset(() =>
            {
                LevelNodeUI node = Host.Build.Button(null, icon, null).gameObject.AddComponent<LevelNodeUI>();
                node.GetComponent<Button>().onClick.AddListener(node.OnTapButton);
                Host.Build.Wire(node, "imageStars", 3);
                return node.gameObject;
            });
        }

        static RankUI Ranks(Transform canvas)
        {
            RankUI rank = Panel<RankUI>(canvas, "rankUI");
            Transform t = rank.transform;
            // The order here sets the imageTabs indexes: 0 is level, 1 is rob gold and 2 is win.
            rank.imageTabs = new[] { Tab(t, "levelTab", rank.OnTapLevelRank, "Level"), Tab(t, "robTab", rank.OnTapRobGoldRank, "Rob"), Tab(t, "winTab", rank.OnTapWinRank, "Win") };
            Host.Build.Button(t, "close", rank.OnTapClose);
            rank.imageRank1 = Host.Build.Sprite("rank1");
            rank.imageRank2 = Host.Build.Sprite("rank2");
            rank.imageRank3 = Host.Build.Sprite("rank3");
            // The rank row prefab is built with no parent: a single object carrying an Image and a
            // UIUserItem.
            rank.rankItemPref = Engine.BuildAsset(() =>
            {
                GameObject row = Host.Build.Child(null, "UIUserItem");
                row.AddComponent<Image>();
                Host.Build.Wire(row.AddComponent<UIUserItem>());
                return row;
            });
            Host.Build.Wire(rank);
            return rank;
        }
    }
}
