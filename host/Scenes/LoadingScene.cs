/*
 * Builds the first scene in code: a GameController object with PlayData and every manager, and a
 * canvas carrying the loading screen. The data managers get their templates from Resources, at
 * paths made from the public code arrays. AssetManager gets placeholder sprites named after those
 * same codes and after its own fields. Each object is activated only after all of its components
 * are added and wired.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Scene 0: the GameController object (kept across scenes) with PlayData and the managers, and the
    /// loading screen.
    /// </summary>
    public static class LoadingScene
    {
        /// <summary>
        /// Each code is both a file name under Resources/Data/Army and the name of an army sprite.
        /// Because both arrays are built in this order, armyDataTemplate[i] and armySprites[i]
        /// belong to the same code.
        /// </summary>
        public static readonly string[] ArmyCodes = { "E1", "E2", "E3", "E4", "T1", "T2", "T3", "T4", "F1", "F2", "C1", "D1" };
        /// <summary>
        /// The building sprite list built in Assets repeats these eight names in the same order and
        /// then adds "B7", so its first eight indices match buildingDataTemplate.
        /// </summary>
        public static readonly string[] BuildingCodes = { "B1", "B2", "B3-1", "B3-2", "B3-3", "B4", "B5", "B6" };
        public static readonly string[] TechCodes = { "TE1", "TE2", "TE3", "TE4", "TE5", "TE6", "TE7", "TE8", "TE9", "TE10", "TE11" };

        public static void Build()
        {
            GameObject controller = Host.Build.Root("GameController");
            // PlayData wakes first (every static reads through it), then the managers, then the hub
            // that loads the save into them.
            controller.AddComponent<PlayData>();
            controller.AddComponent<AudioSource>();
            DataManager data = controller.AddComponent<DataManager>();
            // Array.ConvertAll keeps the order of the codes. Resources.Load returns null for a
            // path with no asset of that type, which leaves null at that index.
            data.armyDataTemplate = Array.ConvertAll(ArmyCodes, c => Resources.Load<ArmyData>("Data/Army/" + c));
            data.buildingDataTemplate = Array.ConvertAll(BuildingCodes, c => Resources.Load<BuildingData>("Data/Building/" + c));
            data.techDataTemplate = Array.ConvertAll(TechCodes, c => Resources.Load<TechData>("Data/Tech/" + c));
            data.superDataTemplate = new[] { Resources.Load<SuperData>("Data/Super/M1") };
            ArmyManager army = controller.AddComponent<ArmyManager>();
            // There is one sprite per in-game army level, and the names start at 1: index 0 gets
            // "level1" and index 2 gets "level3".
            army.levelSprites = new Sprite[BaseData.MAX_ARMY_LEVEL_INGAME];
            for (int i = 0; i < army.levelSprites.Length; i++)
            {
                army.levelSprites[i] = Host.Build.Sprite("level" + (i + 1));
            }
            Assets(controller.AddComponent<AssetManager>());
            controller.AddComponent<BuildingManager>();
            controller.AddComponent<FactoryManager>().maxBuildingCount = 2;
            controller.AddComponent<TechManager>().maxBuildingCount = 1;
            controller.AddComponent<GameManager>();
            controller.AddComponent<SoundManager>().armyUpgradeClip = new AudioClip { name = "ArmyUpgrade" };
            controller.AddComponent<TaskManager>();
            controller.AddComponent<NetdataManager>();
            controller.AddComponent<NewsManager>();
            controller.AddComponent<IAPManager>();
            controller.AddComponent<AdManager>();
            controller.AddComponent<NotificationManager>();
            controller.AddComponent<GoogleAnalyticsV4>();
            controller.AddComponent<GameController>();
            controller.SetActive(true);

            GameObject canvas = Host.Build.Root("Canvas", true);
            canvas.AddComponent<Canvas>();
            Loading loading = canvas.AddComponent<Loading>();
            loading.serverCN = Engine.BuildAsset(() => new GameObject("ServerCN"));
            loading.serverEN = Engine.BuildAsset(() => new GameObject("ServerEN"));
            loading.loadingBar = Host.Build.Part<Scrollbar>(canvas.transform, "loadingBar");
            loading.loadingText = Host.Build.Part<Text>(canvas.transform, "loadingText");
            canvas.SetActive(true);
        }

        /// <summary>Blank placeholder art, named after what it stands for.</summary>
        static void Assets(AssetManager asset)
        {
            asset.avatarSmall = Numbered("avatarSmall", 6);
            asset.avatarLarge = Numbered("avatarLarge", 6);
            // One sprite is made per MEDAL name, in declaration order, each named "medal_"
            // followed by that name.
            asset.spriteMedal = Array.ConvertAll(Enum.GetNames(typeof(MEDAL)), n => Host.Build.Sprite("medal_" + n));
            asset.armySprites = Host.Build.Sprites(ArmyCodes);
            asset.buildingSprites = Host.Build.Sprites("B1", "B2", "B3-1", "B3-2", "B3-3", "B4", "B5", "B6", "B7");
            asset.techSprites = Host.Build.Sprites(TechCodes);
            asset.taskSprites = Host.Build.Sprites("B1", "B2", "B4", "B5", "TE1", "TE2", "TE3", "TE4", "TE5", "TE6", "TE7", "TE8", "TE9", "TE10", "TE11",
                "tongyong", "guanka", "shengwang", "collect", "zuanshi", "vs", "pan1");
            // Type.GetFields with no flags returns the public fields. Only those typed exactly
            // Sprite get a sprite named after the field; Sprite[] fields such as avatarSmall are
            // skipped. This loop runs before petrolObjPref is built, and that prefab's Image reads
            // asset.spritePetrol.
            foreach (FieldInfo f in typeof(AssetManager).GetFields())
            {
                if (f.FieldType == typeof(Sprite))
                {
                    f.SetValue(asset, Host.Build.Sprite(f.Name));
                }
            }
            asset.petrolObjPref = Engine.BuildAsset(() =>
            {
                GameObject petrol = new GameObject("Petrol", typeof(RectTransform));
                petrol.AddComponent<Image>().sprite = asset.spritePetrol;
                return petrol;
            });
        }

        /// <summary>
        /// Names are numbered from 0, so ("avatarSmall", 6) gives "avatarSmall0" through
        /// "avatarSmall5". A count of 0 gives an empty array.
        /// </summary>
        static Sprite[] Numbered(string name, int count)
        {
            Sprite[] sprites = new Sprite[count];
            for (int i = 0; i < count; i++)
            {
                sprites[i] = Host.Build.Sprite(name + i);
            }
            return sprites;
        }
    }
}
