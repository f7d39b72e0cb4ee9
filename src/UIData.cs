/*
 * Holds shop prices and day and timing values for the UI. The fields are mutable statics, so a
 * change made anywhere is seen by every reader.
 */
using UnityEngine;

public class UIData {
    public static int SHOP_UNIT_NEED_1 = 500;
    public static int SHOP_UNIT_NEED_2 = 2000;
    public static int SHOP_UNIT_NEED_3 = 5000;
    public static int SHOP_UNIT_NEED_4 = 10000;
    public static int SHOP_UNIT_NEED_5 = 20000;
    public static int SHOP_UNIT_NEED_6 = 10000;

    public static int SHOP_UNIT_EXTRACT_1 = 250;

    public static int SHOP_DEVI_NEED = 50;

    public static int SHOP_PROD_NEED_1 = 100;
    
    public static int SHOP_DEVI_GET = 10;
    public static float TIME_RATIO = 0.2f;
    public static int TOTAL_DAY = 5;
    public static int MAX_DAY = 3;
    public static int DEVI_CHANCE_MAX = 3;
}
