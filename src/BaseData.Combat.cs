/*
 * Static combat and economy tuning for BaseData: damage ratios for attack and armor type pairs,
 * base speed and range, attack timing, health recovery, physics layer numbers and masks, petrol
 * collection formulas, and four-value stat arrays keyed by unit code. The layer fields hold zero
 * until GameController.Start assigns them. The static constructor fills ARMY_DATA once, before any
 * BaseData static member is first used.
 */
using UnityEngine;
using System.Collections;

public partial class BaseData {

    //游戏内核心数据
    public static byte ATTACK_TYPE_X = 0;
    /// <summary>
    /// Attack values step by three and armor values run 0 to 2, so attack plus armor spans 0 to 8,
    /// the nine entries of REAL_ATTACK_RATIO; for example Y (3) with B (1) gives index 4, ratio
    /// 0.8.
    /// </summary>
    public static byte ATTACK_TYPE_Y = 3;
    public static byte ATTACK_TYPE_Z = 6;
    
    public static byte ARMOR_TYPE_A = 0;
    public static byte ARMOR_TYPE_B = 1;
    public static byte ARMOR_TYPE_C = 2;

    public static float[] REAL_ATTACK_RATIO = new float[] {
        1.25f, 
        1.25f, 
        1f, 
        1f, 0.8f, 1.25f, 1.25f, 1.25f, 0.75f };

    public static float BASESPEED  = 1.4f;
    public static float BASERANGE  = 0.24f;

    public static float ATTACK_INTERVAL   = 1f;
    public static float KILLED_EXPADD_RATIO = 0.5f;

    public static byte MAX_ARMY_LEVEL_INGAME = 12;

    public static int LAYER_VALUE_CAMP;
    public static int LAYER_VALUE_A;
    public static int LAYER_VALUE_B;
    public static int LAYER_VALUE_TERRAIN;
    public static int LAYER_VALUE_MISSILE;
    public static int LAYER_VALUE_UI;
    public static int LAYER_VALUE_IGNORE;

    public static int SCAN_LAYER_A;
    public static int SCAN_LAYER_B;
    public static int SCAN_LAYER_TERRAIN;

    public static int RECOVER_HEALTH_INTERVAL = 3;
    public static float RECOVER_HEALTH_RATIO = 0.05f;

    public static float GUN_FIRE_TIME = 0.375f;

    public static string SKY_TAG = "sky";
    public static string GROUND_TAG = "ground";
    public static float DOWN_RA = 0.6f;

    /// <summary>
    /// The rate is piecewise by building level: level 2 gives 0.8 + 0.4 = 1.2, level 3 gives 1.2 +
    /// 0.45 = 1.65, and level 6 gives 2.0 + 0.6 = 2.6.
    /// </summary>
    public static float GetPetrolCollectBaseSpeed(int buildingLevel) { 
        if(buildingLevel < 3) {
            return 0.8f + buildingLevel * 0.2f;
        } else if(buildingLevel < 6) {
            return 1.2f + buildingLevel * 0.15f;
        } else {
            return 2.0f + buildingLevel * 0.1f;
        }
    }

    /// <summary>
    /// Capacity grows linearly by 45 per level, so level 10 gives 120 + 450 = 570.
    /// </summary>
    public static int GetPetrolCapacity(int buildingLevel) {
        return 120 + buildingLevel * 45; 
    }

    public static Hashtable ARMY_DATA = new Hashtable();
    /// <summary>
    /// Each entry is a four-int array; C1 and D1 are all zeros. Hashtable.Add throws on a duplicate
    /// key, so every code must appear only once here.
    /// </summary>
    static BaseData() {
        int[] E1 = new int[]{2, 5, 100, 25};
        int[] E2 = new int[]{3, 5, 100, 100};
        int[] E3 = new int[]{5, 5, 100, 300};
        int[] E4 = new int[]{5, 5, 100, 300};

        int[] T1 = new int[]{4, 5, 100, 20};
        int[] T2 = new int[]{7, 5, 100, 20};
        int[] T3 = new int[]{10, 5, 100, 150};
        int[] T4 = new int[]{15, 5, 100, 200};

        int[] F1 = new int[]{7, 5, 100, 20};
        int[] F2 = new int[]{10, 5, 100, 50};

        int[] C1 = new int[4];
        int[] D1 = new int[4];

        ARMY_DATA.Add("E1", E1);
        ARMY_DATA.Add("E2", E2);
        ARMY_DATA.Add("E3", E3);
        ARMY_DATA.Add("E4", E4);

        ARMY_DATA.Add("T1", T1);
        ARMY_DATA.Add("T2", T2);
        ARMY_DATA.Add("T3", T3);
        ARMY_DATA.Add("T4", T4);

        ARMY_DATA.Add("F1", F1);
        ARMY_DATA.Add("F2", F2);

        ARMY_DATA.Add("C1", C1);
        ARMY_DATA.Add("D1", D1);
    }
   
}
