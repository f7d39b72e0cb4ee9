using UnityEngine;

/// <summary>
/// Shared art set in the inspector. The code-keyed arrays are searched by sprite name, so each
/// sprite is named after its code (E1, B2, TE3, "collect", ...).
/// </summary>
public class AssetManager : MonoBehaviour
{
    public Sprite[] avatarSmall;
    public Sprite[] avatarLarge;
    /// <summary>
    /// One per MEDAL value, in enum order.
    /// </summary>
    public Sprite[] spriteMedal;
    public Sprite[] armySprites;
    public Sprite[] buildingSprites;
    public Sprite[] techSprites;
    public Sprite[] taskSprites;

    public Sprite Tab_Active;
    public Sprite Tab_InActive;
    public Sprite taskAlready;
    public Sprite taskReady;
    public Sprite taskDisable;
    public Sprite spriteCheck;
    public Sprite spriteUncheck;
    public Sprite spriteStar;
    public Sprite spriteNoStar;
    public Sprite spriteLv;
    public Sprite spriteRobGold;
    public Sprite spriteVS;
    public Sprite spriteCampFull;
    public Sprite spriteCampEmpty;
    public Sprite spriteProgressBuilding;
    public Sprite spriteProgressArmy;
    public Sprite spriteProgressTech;
    public Sprite spriteGems;
    public Sprite spriteGold;
    public Sprite spritePetrol;
    public Sprite spriteExp;
    public Sprite spriteFreeSpin;

    public GameObject petrolObjPref;

    public Sprite GetAvatarSmall(int avatar)
    {
        return avatarSmall[avatar];
    }

    public Sprite GetAvatarLarge(int avatar)
    {
        return avatarLarge[avatar];
    }

    public Sprite GetMedal(MEDAL medal)
    {
        return spriteMedal[(int)medal];
    }

    public Sprite GetArmyByCode(string armyCode)
    {
        return GetSpriteByName(armySprites, armyCode);
    }

    public Sprite GetBuildingByCode(string buildingCode)
    {
        return GetSpriteByName(buildingSprites, buildingCode);
    }

    public Sprite GetTechByCode(string techCode)
    {
        return GetSpriteByName(techSprites, techCode);
    }

    public Sprite GetTaskByCode(string taskCode)
    {
        return GetSpriteByName(taskSprites, taskCode);
    }

    /// <summary>
    /// Returns null when no sprite has that name.
    /// </summary>
    Sprite GetSpriteByName(Sprite[] sprites, string spriteName)
    {
        for (int i = 0; i < sprites.Length; i++)
        {
            if (sprites[i].name == spriteName)
            {
                return sprites[i];
            }
        }
        return null;
    }
}
