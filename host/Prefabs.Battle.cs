/*
 * Registers the battle scene's prefabs and assets: troops, missiles, effects, backgrounds, one
 * terrain per map, and the UI pieces the battle scene's fields point at. Each Engine.BuildPrefab
 * call stores a factory under a path such as 'Troop/E1', while the objects Engine.BuildAsset
 * returns are kept in public static fields. The collision matrix is set before any prefab. A
 * terrain puts the two team bases at x = -500 and 500, with three camps between them, all standing
 * at TeamY.
 */
using System;
using DigitalRuby.RainMaker;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Prefabs
    {
        /// <summary>Half the distance between the two bases; the map is centred on x = 0.</summary>
        const float MapHalfWidth = 500f;
        /// <summary>
        /// Height of team bases and camps. The ground collider is 10 high and centred 5 below the
        /// terrain's origin, so its top is at y = 0.
        /// </summary>
        const float TeamY = 10f;
        /// <summary>
        /// Each biome gets a prefab 'BG/&lt;name&gt;' holding a single sprite of that name.
        /// </summary>
        static readonly string[] Biomes = { "GRASS", "SNOW", "DESERT", "CITY", "JUNGLE", "NIGHT" };
        /// <summary>Prefabs only the battle scene's inspector fields point at.</summary>
        public static GameObject ShortBullet, LongBullet, GunFire, HealthBar, ArmyButton, ArmyUpgrade;

        /// <summary>
        /// Troop takes the code, collider width and height, and whether the unit is a land unit;
        /// E3, T4, F1 and F2 are built as air units.
        /// </summary>
        static partial void RegisterBattle()
        {
            CollisionMatrix();
            Troop<BaseE1>("E1", 4, 8, true);
            Troop<BaseE2>("E2", 4, 8, true);
            Troop<BaseE3>("E3", 6, 8, false);
            Troop<BaseE4>("E4", 6, 8, true);
            Troop<BaseT1>("T1", 16, 10, true);
            Troop<BaseT2>("T2", 16, 10, true);
            Troop<BaseT3>("T3", 18, 12, true);
            Troop<BaseT4>("T4", 18, 10, false);
            Troop<BaseF1>("F1", 16, 8, false);
            Troop<BaseF2>("F2", 16, 8, false);
            Troop<BaseC1>("C1", 10, 10, true);
            Troop<BaseD1>("D1", 30, 30, true);
            Missile<E3Missle>("E3Missle");
            // F2Missle reuses the E3Missle behaviour but has its own sprite and path under
            // 'Missle/'.
            Missile<E3Missle>("F2Missle");
            Missile<T4Missle>("T4Missle");
            Engine.BuildPrefab("Super/SuperSpawner", () => new GameObject("SuperSpawner").AddComponent<SuperSpawner>().gameObject);
            Engine.BuildPrefab("Super/M1", () => Sprited("M1").AddComponent<M1>().gameObject);
            Engine.BuildPrefab("UI/Level", () => Sprited("Level"));
            Engine.BuildPrefab("Fx/SoldierDie", () =>
            {
                GameObject fx = new GameObject("SoldierDie");
                ParticleSystem particles = fx.AddComponent<ParticleSystem>();
                particles.loop = false;
                particles.playOnAwake = false;
                particles.startLifetime = 0.5f;
                fx.AddComponent<DieParticle>();
                return fx;
            });
            // foreach declares a fresh variable on each pass, so every factory captures its own
            // name. Frames are the name with 0 to 2 appended, for example 'TankDie0' to
            // 'TankDie2'.
            foreach (string name in new[] { "TankDie", "YellowExplo", "WhiteExplo" })
            {
                Engine.BuildPrefab("Fx/" + name, () =>
                {
                    Explosion explosion = Sprited(name).AddComponent<Explosion>();
                    explosion.Frames = Build.Sprites(name + "0", name + "1", name + "2");
                    return explosion.gameObject;
                });
            }
            Engine.BuildPrefab("Fx/GoldAdd", () => Sprited("GoldAdd").AddComponent<GoldAddFx>().gameObject);
            Engine.BuildPrefab("Fx/Snow", () => new GameObject("Snow").AddComponent<ParticleSystem>().gameObject);
            Engine.BuildPrefab("Fx/Rain", () => new GameObject("Rain").AddComponent<RainScript2D>().gameObject);
            foreach (string biome in Biomes)
            {
                Engine.BuildPrefab("BG/" + biome, () => Sprited(biome));
            }
            ShortBullet = Engine.BuildAsset(() => Sprited("ShortBullet").AddComponent<Bullet>().gameObject);
            LongBullet = Engine.BuildAsset(() => Sprited("LongBullet").AddComponent<Bullet>().gameObject);
            GunFire = Engine.BuildAsset(() =>
            {
                SpriteAnimationDestroy flash = Sprited("GunFire").AddComponent<SpriteAnimationDestroy>();
                flash.speed = 0.5f;
                flash.Frames = Build.Sprites("GunFire0", "GunFire1");
                return flash.gameObject;
            });
            HealthBar = Engine.BuildAsset(() =>
            {
                // The Scrollbar on this UI object is what Print shows as 'bar' followed by its
                // size.
                GameObject bar = new GameObject("HealthBar", typeof(RectTransform));
                bar.AddComponent<Scrollbar>();
                Build.Wire(bar.AddComponent<HealthBarUI>(), "target");
                return bar;
            });
            ArmyButton = Engine.BuildAsset(() =>
            {
                Button button = Build.Button(null, "AddArmy", null);
                AddArmyUI army = button.gameObject.AddComponent<AddArmyUI>();
                Build.Wire(army);
                // Clicking the button runs the AddArmyUI's OnTapButton through onClick.
                button.onClick.AddListener(army.OnTapButton);
                return button.gameObject;
            });
            ArmyUpgrade = Engine.BuildAsset(() =>
            {
                GameObject upgrade = new GameObject("ArmyUpgrade", typeof(RectTransform));
                Build.Wire(upgrade.AddComponent<ArmyUpgradeUI>());
                return upgrade;
            });
            // One CampText asset is shared by every terrain's BaseCampManager.
            GameObject campText = Engine.BuildAsset(() => new GameObject("CampText").AddComponent<TextMesh>().gameObject);
            // Every MAP name except RANDOM gets a prefab 'Terrain/<name>'.
            foreach (string map in Enum.GetNames(typeof(MAP)))
            {
                if (map != "RANDOM")
                {
                    Engine.BuildPrefab("Terrain/" + map, () => Terrain(map, campText));
                }
            }
        }

        /// <summary>
        /// Units fall on "Ignore Raycast", meeting only the terrain, until they land; then the two
        /// sides' units pass through each other and their own side.
        /// </summary>
        static void CollisionMatrix()
        {
            // Passing layer != terrain as the ignore flag turns off collisions between Ignore
            // Raycast and every layer, itself included, and turns them back on with Terrain.
            int ignore = LayerMask.NameToLayer("Ignore Raycast"), terrain = LayerMask.NameToLayer("Terrain");
            int a = LayerMask.NameToLayer("A"), b = LayerMask.NameToLayer("B");
            for (int layer = 0; layer < 32; layer++)
            {
                Physics2D.IgnoreLayerCollision(ignore, layer, layer != terrain);
            }
            // With these three calls, no unit on layer A or B collides with any other unit on
            // either layer.
            Physics2D.IgnoreLayerCollision(a, a);
            Physics2D.IgnoreLayerCollision(b, b);
            Physics2D.IgnoreLayerCollision(a, b);
        }

        static GameObject Sprited(string name)
        {
            GameObject go = new GameObject(name);
            // The object takes its sprite's name, which Print then shows in brackets.
            go.AddComponent<SpriteRenderer>().sprite = Build.Sprite(name);
            return go;
        }

        /// <summary>A unit: land units fall under gravity until they touch the terrain, air units fly.</summary>
        static void Troop<T>(string code, float width, float height, bool land) where T : BaseBody
        {
            Engine.BuildPrefab("Troop/" + code, () =>
            {
                GameObject go = Sprited(code);
                if (land)
                {
                    // Added with its default dynamic body type, so gravity pulls land units; air
                    // units get no Rigidbody2D.
                    go.AddComponent<Rigidbody2D>();
                }
                go.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
                if (typeof(T) == typeof(BaseE1) || typeof(T) == typeof(BaseE2))
                {
                    go.AddComponent<Animation>();
                }
                if (typeof(T) == typeof(BaseC1))
                {
                    Build.Wire(go.AddComponent<CntsControl>(), "sprites", 3);
                }
                T body = go.AddComponent<T>();
                // The health offset sits 4 above the collider height: T1, which is 10 high, gets
                // (0, 14, 0).
                body.__healthOffset = Vector3.up * (height + 4);
                Build.Wire(body, "__transform", "__attackTarget");
                return go;
            });
        }

        static void Missile<T>(string name) where T : BaseMissle
        {
            Engine.BuildPrefab("Missle/" + name, () =>
            {
                GameObject go = Sprited(name);
                // The kinematic body ignores gravity and forces. It also gives the trigger box the
                // Rigidbody2D that Unity's 2D physics needs to report trigger contacts, and being
                // a trigger, the missile does not push what it touches.
                go.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
                BoxCollider2D box = go.AddComponent<BoxCollider2D>();
                box.size = new Vector2(3, 1);
                box.isTrigger = true;
                go.AddComponent<T>();
                return go;
            });
        }

        /// <summary>
        /// One map: the ground, TeamA at the left end and TeamB (with the computer opponent) at the
        /// right, and three camps named "1".."3" from A's side to B's, held by A, nobody and B.
        /// </summary>
        static GameObject Terrain(string map, GameObject campText)
        {
            GameObject terrain = new GameObject(map);
            GameObject ground = Build.Child(terrain.transform, "Ground");
            ground.layer = LayerMask.NameToLayer("Terrain");
            ground.transform.localPosition = new Vector3(0, -5, 0);
            // The ground is 500 * 2 + 300 = 1300 wide, reaching 150 past each base at x = -500 and
            // x = 500.
            ground.AddComponent<BoxCollider2D>().size = new Vector2(MapHalfWidth * 2 + 300, 10);
            Team<TeamA>(terrain.transform, -MapHalfWidth);
            // Only TeamB gets RobotAI, so B is the computer's side.
            Team<TeamB>(terrain.transform, MapHalfWidth).gameObject.AddComponent<RobotAI>();
            BaseCampManager camps = Build.Child(terrain.transform, "BaseCampManager").AddComponent<BaseCampManager>();
            camps.campTextPref = campText;
            // The array's length sets the number of camps. Camp i is placed at (i - 1) * 250, so
            // '1' is at -250, '2' at 0 and '3' at 250.
            camps.campDir = new[] { 1, 0, -1 };
            for (int i = 0; i < camps.campDir.Length; i++)
            {
                Camp(camps.transform, (i + 1).ToString(), (i - 1) * MapHalfWidth / 2);
            }
            return terrain;
        }

        static T Team<T>(Transform terrain, float x) where T : BaseTeam
        {
            // The child is named after the component type, 'TeamA' or 'TeamB'.
            GameObject team = Build.Child(terrain, typeof(T).Name);
            team.transform.localPosition = new Vector3(x, TeamY, 0);
            team.AddComponent<BoxCollider2D>().size = new Vector2(50, 80);
            return team.AddComponent<T>();
        }

        static void Camp(Transform manager, string name, float x)
        {
            GameObject go = Build.Child(manager, name);
            go.transform.localPosition = new Vector3(x, TeamY, 0);
            // The 50 by 40 trigger marks the camp's area, and the pillbox's smaller trigger starts
            // disabled.
            BoxCollider2D area = go.AddComponent<BoxCollider2D>();
            area.size = new Vector2(50, 40);
            area.isTrigger = true;
            BaseCamp camp = go.AddComponent<BaseCamp>();
            camp.turretTrans = Build.Child(go.transform, "Turret").transform;
            GameObject pillbox = Build.Child(go.transform, "Pillbox");
            BoxCollider2D door = pillbox.AddComponent<BoxCollider2D>();
            door.size = new Vector2(16, 20);
            door.isTrigger = true;
            door.enabled = false;
            pillbox.AddComponent<Pillbox>();
            camp.pillBoxTrans = pillbox.transform;
            // The go and stay buttons call the camp's own handlers, the same public methods that
            // 'call BaseCamp.OnTapGoButton' reaches.
            camp.goButton = Build.Button(go.transform, "goButton", null);
            camp.goButton.onClick.AddListener(camp.OnTapGoButton);
            camp.stayButton = Build.Button(go.transform, "stayButton", null);
            camp.stayButton.onClick.AddListener(camp.OnTapStayButton);
        }
    }
}
