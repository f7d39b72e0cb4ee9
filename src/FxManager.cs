/*
 * Static helpers for battle effects. Each visual effect loads a prefab by its Resources path and
 * spawns it at the given point through ObjectPoolManager. The gold effect also passes the point to
 * its GoldAddFx. Sounds go through GameController.Sound, and the camera shake tweens whatever
 * Camera.main returns.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Battle effects: pooled prefabs under Resources/Fx, each playing out and returning itself.
/// </summary>
public class FxManager
{
    public static void MakeSoldierDieAtPoint(Vector3 pos)
    {
        MakeFx("Fx/SoldierDie", pos);
    }

    public static void MakeTankDieAtPoint(Vector3 pos)
    {
        MakeFx("Fx/TankDie", pos);
    }

    public static void MakeYellowExploAtPoint(Vector3 pos)
    {
        MakeFx("Fx/YellowExplo", pos);
    }

    public static void MakeWhiteExploAtPoint(Vector3 pos)
    {
        MakeFx("Fx/WhiteExplo", pos);
    }

    public static void MakeGoldAddFx(Vector3 pos)
    {
        MakeFx("Fx/GoldAdd", pos).GetComponent<GoldAddFx>().Init(pos);
    }

    public static void MakeMissleExploSound(Vector3 pos)
    {
        GameController.Sound.PlaySound("Sound/5_Explo/Missle", pos);
    }

    public static void ShakeCamera()
    {
        // The shake lasts half a second, with strength 3, vibrato 10 and randomness 90, and does
        // not snap to whole units. Camera.main needs a camera tagged MainCamera.
        Camera.main.transform.DOShakePosition(0.5f, 3f, 10, 90, false);
    }

    static GameObject MakeFx(string path, Vector3 pos)
    {
        // The prefab is loaded on every call. The "as GameObject" cast gives null if the asset at
        // the path is not a GameObject.
        return ObjectPoolManager.createPooled(Resources.Load(path) as GameObject, pos, Quaternion.identity);
    }
}
