using UnityEngine;

/// <summary>
/// 武器的类型
/// </summary>
public enum WeaponType
{
    /// <summary>
    /// 无武器
    /// </summary>
    NONE = 0,
    /// <summary>
    /// 枪械
    /// </summary>
    GUN,
    /// <summary>
    /// 管状
    /// </summary>
    TUBULAR,
    /// <summary>
    /// 投掷物
    /// </summary>
    LOB,
}
/// <summary>
/// 士兵的类型
/// </summary>
public enum BodyType
{
    /// <summary>
    /// Explicit values are given, so a stored or compared number stays valid if members are
    /// reordered.
    /// </summary>
    UNKOWN = 0,
    /// <summary>
    /// 突骑
    /// </summary>
    CHARGER = 1,
    /// <summary>
    /// 刺客
    /// </summary>
    ASSASIN = 2,
    /// <summary>
    /// 装甲兵
    /// </summary>
    ARMOUR = 3,
    /// <summary>
    /// 战法兵
    /// </summary>
    TROOPER = 4,
    /// <summary>
    /// 气桶
    /// </summary>
    BARREL = 5,
    /// <summary>
    /// 遗物
    /// </summary>
    LEGACY_RES = 6,
    /// <summary>
    /// 遗迹
    /// </summary>
    LEGACY_ANTI = 7,
    /// <summary>
    /// 消灭
    /// </summary>
    DESTROY = 8,
    /// <summary>
    /// 硬气弹
    /// </summary>
    FRAGGING = 9,
}
/// <summary>
/// 兵种类型
/// </summary>
public enum SoldierType
{
    /// <summary>
    /// 狙击手
    /// </summary>
    SNIPER = 1,
    /// <summary>
    /// 冲锋
    /// </summary>
    RUMBLE = 2,
    /// <summary>
    /// 咬针
    /// </summary>
    SUICIDAL = 3,
    /// <summary>
    /// 等待
    /// </summary>
    STANDING = 4,
} 

/// <summary>
/// 军队id， 用于处理不同军队的属性
/// </summary>
public enum ArmyId
{
    /// <summary>
    /// Members are not in numeric order (BIG_ELEFANT 55 sits between 50 and 51), so the numbers
    /// identify an army; keep each value unchanged.
    /// </summary>
    UNKOWN          = 0,
    /// <summary>
    /// 基础步兵
    /// </summary>
    SM_A            = 1, 
    /// <summary>
    /// 泰坦
    /// </summary>
    TITAN           = 30, 
    /// <summary>
    /// 英雄机器人
    /// </summary>
    TITAN_B         = 31, 
    /// <summary>
    /// 穿甲专员
    /// </summary>
    TITAN_P         = 32, 
    /// <summary>
    /// 巡航蝗虫
    /// </summary>
    TITAN_F         = 33,
    /// <summary>
    /// 普雷斯兰泰坦
    /// </summary>
    TITAN_G         = 34,
    /// <summary>
    /// 小钢炮
    /// </summary>
    TITAN_C         = 35,
    /// <summary>
    /// 重装坦克
    /// </summary>
    TITAN_T         = 36,

    /// <summary>
    /// 武装车辆
    /// </summary>
    CAR             = 40,
    /// <summary>
    /// 重载车辆
    /// </summary>
    CAR_H           = 41,
    /// <summary>
    /// 突骑车辆
    /// </summary>
    CAR_C           = 42,
    /// <summary>
    /// 装甲车
    /// </summary>
    CAR_A           = 43,
	/// <summary>
	/// 军方越野
	/// </summary>
	CAR_R			= 44,

    /// <summary>
    /// 机械战警
    /// </summary>
    BIG_MECHA       = 50, 
    /// <summary>
    /// 猛犸象
    /// </summary>
    BIG_ELEFANT     = 55, 
    /// <summary>
    /// 月球战舰
    /// </summary>
    BIG_SHIP        = 51, 
    /// <summary>
    /// 雷克指挥船
    /// </summary>
    BIG_SB_SHIP     = 52, 
    /// <summary>
    /// 重型战队
    /// </summary>
    BIG_NEW_TANK    = 53, 

    /// <summary>
    /// 鲁卡获得兵种，予鲁卡攻击力
    /// </summary>
    TE_A001         = 58,
    /// <summary>
    /// SB_Ship，所有坦克攻击力
    /// </summary>
    TE_B002         = 59,
    /// <summary>
    /// 史菜姆获得兵种，减速弹，减低敌人移动
    /// </summary>
    TE_B001         = 56,
    /// <summary>
    /// 手掷炸弹
    /// 主要用于遗物关卡
    /// </summary>
    TE_ANTI_FRGRN   = 57,
    /// <summary>
    /// 伯特兰特工，穿越轰炸机空对对，无视防御
    /// </summary>
    TE_AT_JTCA      = 54, 
    TE_SIIGE4_PLUS  = 60,
    TE_SIIGE5       = 61,
    TE_SIIGE6       = 62,
    TE_SIIGE7       = 63,
    TE_SIIGE8       = 64,

}
/// <summary>
/// 军队系别，用于判断功能是否打开
/// </summary>
public enum ArmyFrank
{
    /// <summary>
    /// 基础步兵
    /// </summary>
    FRK_SM_A        = 1,
    /// <summary>
    /// 重甲步兵
    /// </summary>
    FRK_SM_B        = 2,
    /// <summary>
    /// 防御步兵
    /// </summary>
    FRK_SM_C        = 3,
    /// <summary>
    /// 泰坦
    /// </summary>
    FRK_TITAN       = 31,
    /// <summary>
    /// 武装车辆
    /// </summary>
    FRK_CAR         = 30,
    /// <summary>
    /// 大型战载
    /// </summary>
    FRK_BIG         = 50,
    /// <summary>
    /// 特殊兵种
    /// </summary>
    FRK_TE          = 60,
}

/// <summary>
/// 攻击类型
/// </summary>
public enum AttackType
{
    /// <summary>
    /// Stored in BaseBody.__attackType as a byte and added to the armour value to index
    /// REAL_ATTACK_RATIO. Renumbering shifts damage ratios.
    /// </summary>
    UNKOWN      = 0,
    LIGHT       = 1,
    HEAVY       = 2,
    ENERGY      = 3,
    MISSLE      = 4,
    MASER       = 5,    // 激光
    SHELL       = 6,    // 炮弹
    LIGHT_LASER = 7,    // 光能类
    EX          = 101,
}
/// <summary>
/// 装甲类型
/// </summary>
public enum ArmorType
{
    /// <summary>
    /// Added to the attack value to index REAL_ATTACK_RATIO, so renumbering changes every damage
    /// ratio that uses it.
    /// </summary>
    UNKOWN      = 0,
    NONE        = 1,
    LIGHT       = 2,
    HEAVY       = 3,
    ENERGY      = 4,
    POWER       = 5,   
    FULL        = 6,
}
/// <summary>
/// 游戏难度
/// </summary>
public enum GameLevel
{
    TEST_LEVEL = 0,
    EASY_LEVEL = 1,
    NORMAL_LEVEL = 2,
    HARD_LEVEL = 3,
    SUPER_LEVEL = 4,
}
/// <summary>
/// Const members are fixed at compile time. Static fields can be changed at run time, and every
/// reader sees the new value.
/// </summary>
public partial class BaseData {
    public const int GRID_SIZE = 10;
    public const int AREA_WIDTH = 20;
    public const int AREA_HEIGHT = 12;
    public const int TOWER_WIDTH = 3;
    public const int TOWER_HEIGHT = 2;
    public const int MIN_R = -7;
    public const int MAX_R = 1;

    public const int MAX_ROW = 4;
    public const int MAX_COL = 7;

    public static int W_GAP = 100;
    public static int BASE_GAP = 30;

    public static int BRD_DIS = 330;

    public const int INIT_POS_X = -1100;
    public const int INIT_POS_Y = 290;

    public const int CENTER_X = 0;
    public const int CENTER_Y = 320;

    public const int PRODUCE_POS_X = -1090;

    public static int SOLDIER_TYPE = 0;

    // for score layer
    public static int GAP = 122;

    // for map layer
    public static int MAP_BASE_TOP = -15;
    public static int MAP_BASE_LEFT = -17;

    // for plane mission

    public static int PLANE_X_PADDING = -30;
    public static int PLANE_Y_PADDING = 200;

    public static int TITAN_Y = 330;

    public static int Y_DIS = 35;
    public static int RUNNING_SPEED = 150;

    public static int COIN_NEED_1 = 2000;
    public static int COIN_NEED_2 = 60000;
    public static int COIN_NEED_3 = 100000;
    public static int COIN_NEED_4 = 150000;
 
    public static int COIN_CAN_EXTRACT_1 = 1000;
    public static int COIN_GET_ADD_RES = 16000;
    public static int COIN_GET_BARREL = 4000;

    public static int PRODUCE_TIME_1 = 3; // seconds
    public static int PRODUCE_TIME_2 = 5; // seconds
    public static int PRODUCE_TIME_3 = 8; // seconds

    public static int AI_CREATE_TIME_1 = 5; // seconds 

    public static int SCORE_NEW_VST = 2000;
    public static int SCORE_HIT_VST = 5;
    public static int SCORE_NEW_NETW = 40;
    public static int SCORE_KILL_NETW = 100;
    public static int SCORE_DESTROY_BASE = 10000;
    public static int SCORE_KILL_BOSS = 8000;

    //////////////////////////////////// update for tank 
    public static int A_VS_B = 200; // S_world map / 2
    public static int TIME_GAP = 20; // make molecule bigger
    public static int PV = 5000;

    public static int FORCE_BACK = 200;
    public static int FORCE      = 100;

    public const int ADV_AI_CHANGE_FORCE_TIME = 60;

    /// <summary>
    /// 27 offsets symmetric about zero. They are 20 apart, except 10 apart between -40 and 40.
    /// </summary>
    public static int[] CAR_RANGE_VALUE = 
    {
        -220,-200,-180,-160,-140,
        -120,-100,-80,-60,-40,
        -30,-20,-10,0,10,20,30,40,60,80,
        100,120,140,160,180,
        200,220
    };

    public static int CONTINUE_BACK_NETW = 5;
    public static int TIME_PERIOD_NETW = 2;

    public static int CONTINUE_CREATE_UIT = 1;
    public static int TIME_GAP_UIT = 3;

    public static int ADV_PERIOD_UIT = 240;

    // vst;

    public static int CONTINUE_BACK_VST = 10;

    public static int VST_DIS_CHANGE_SPEED = 250;
    public static int CONTINUE_CREATE_VST = 2;
    public static int TIME_GAP_VST = 10;

    public static int VST_CAR_WIDTH = 140;
    public static int VST_TANK_WIDTH = 160;
    public static int VST_BIGM_WIDTH = 180;

    public static int VST_X_OFFSET = 245;
    public static int VST_Y_OFFSET = 100;

    public static int Z_IDX_BASE = 100;

    // other
    public const int MISSLE_CD_TIME = 10;
    public const int MISSLE_HURT_RANGE = 200;
    public const int MISSLE_TANK_HURT_RANGE = 300;
    public const int MISSLE_SPEED_X = 350;
    public const int MISSLE_SPEED_Y = 350;


    public const int SPECIAL_CD_TIME = 10;
    public const int SPECIAL_HURT_RANGE = 300;

    public static float MOVE_BACK_TIME = 0.2f;
    public static float DEFAULT_SPEED = 100f;



    public static int TITAN_BIG_VIZ_OFFSET = 200;

    public static int VIZ_A_MAGIC_BIG_TANK = 120;
    public static int VIZ_A_MAGIC_NORMAL = 80;

    public static int HIT_EXP_A = 3;
    public static int HIT_EXP_B = 1;
    public static int KILL_EXP_A = 3;
    public static int KILL_EXP_B = 1;

    // 两种军队 
    public static int ARMY_NUM = 2;

    public static int BIG_COST = 2;

    public const int TOTAL_PROP_TYPE = 3;

    public const int MELEE_COOL_TIME = 3;

    public static int LAYER_B_TOWER = 15;

    public static int LAYER_TOWER = 16;
    public static int LAYER_BASE_TOWER_A = 17;
    public static int LAYER_BARREL_A = 18;
    public static int LAYER_BOSS_TOWER = 19;

}
