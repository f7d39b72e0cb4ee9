/*
 * Game-wide constants: chapter and level limits, starting resources, per-level storage tables,
 * building codes, timers and UI colors. Every member is public static and not readonly, so any
 * code can reassign them at runtime.
 */
using UnityEngine;

public class Constant {

    public static string KEY = "synofen";

    
    /// <summary>
    /// Store product identifiers for in-app purchases; each must match the identifier registered
    /// with the store exactly.
    /// </summary>
    public static string[] IAP_ITEM = new string[] {
        "com.synofen.war.499",
        "com.synofen.war.999",
        "com.synofen.war.1999",
        "com.synofen.war.4999",
        "com.synofen.war.9999",
        "com.synofen.war.gempack1",
        "com.synofen.war.goldpack1"
    };

    public static int MAX_CHAPTER = 6;
    public static int MAX_CHAPTER_LEVELS = 15;

    public static int MAX_PLAYER_LEVEL = 99;
    public static int MAX_TECH_LEVEL = 10;
    public static int MAX_BUILDING_LEVEL = 10;
    public static int MAX_ARMY_LEVEL = 10;

    //initValue
    public static int INIT_PETROL = 2000;
    public static int INIT_GOLD = 400;
    public static int INIT_GEMS = 200;

    public static int INIT_PETROL_CAPACITY = 1000; 
    public static int INIT_GOLD_CAPACITY = 500;

    /// <summary>
    /// Both tables have ten entries, matching MAX_BUILDING_LEVEL; gold grows by 500 per entry and
    /// petrol by 2000.
    /// </summary>
    public static int[] GOLD_CAPACITY = new int[] { 500, 1000, 1500, 2000, 2500, 3000, 3500, 4000, 4500, 5000 };
    public static int[] PETROL_CAPACITY = new int[] { 2000, 4000, 6000, 8000, 10000, 12000, 14000, 16000, 18000, 20000 };

    public static int MAX_BUILD_COUNT = 20;
    public static int MIN_COLLECT_VAL = 50;

    //Building 代号
    public static string BUILDING_CENTER = "B1";
    public static string BUILDING_TECH = "B4";
    public static string BUILDING_PETROL = "B3";
    public static string BUILDING_ARMY = "B2";
    public static string BUILDING_PAOTAI = "B6";
    public static string BUILDING_CANGKU = "B5";

    public static int REBUILD_TURRET_TIME = 45;

    public static int INIT_CAMP_SOLDIER_SIZE = 1;
    public static int MAX_CAMP_SOLDIER_SIZE = 4;
    public static int INIT_CAMP_BODY_SIZE = 2;
    public static int MAX_CAMP_BODY_SIZE = 8;

    /// <summary>
    /// Stored in seconds: 5 * 60 = 300.
    /// </summary>
    public static int NET_SAVE_INTERVAL = 5 * 60; //5 Min.

    public static int BORN_X_ADD = 10;
    public static int SEARCH_ENERMY_COST = 50;
    public static int ARMY_LESS_COUNT = 3;
    public static int ARMY_MEDIUM_COUNT = 5;

    /// <summary>
    /// Color takes components from 0 to 1, so 0 to 255 byte values are divided by 255 as floats;
    /// 159.0f / 255 is about 0.62.
    /// </summary>
    public static Color levelColor = new Color(1, 159.0f/255, 82.0f/255f);

    public static Color COLOR_GEMS = new Color(120.0f / 255, 149.0f / 255, 1);
    public static Color COLOR_GOLD = new Color(1, 1, 0);
    public static Color COLOR_PETROL = Color.white;
    public static Color COLOR_XP = Color.white;

    public static int INIT_POPULATION = 12;

    public static int MAX_VS_TODAY = 5;
}
