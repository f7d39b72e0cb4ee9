using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    public static partial class Prefabs
    {
        /// <summary>
        /// The shop packs: the first character of the name is the product's Constant.IAP_ITEM index.
        /// Their buy button does what the editor's persistent call GameObject.SendMessageUpwards("OnTapBuy")
        /// does: the shop panel holding the pack buys it.
        /// </summary>
        static partial void RegisterBase()
        {
            MethodInfo buy = typeof(Prefabs).GetMethod(nameof(SendBuyUpwards), BindingFlags.Static | BindingFlags.NonPublic);
            foreach (string pack in new[] { "5_SML", "6_SML", "5_BIG", "6_BIG" })
            {
                Engine.BuildPrefab("IAP/" + pack, () =>
                {
                    GameObject go = new GameObject(pack, typeof(RectTransform));
                    go.AddComponent<Image>().sprite = Build.Sprite("IAP_" + pack);
                    // Bound to the pack itself, so each copy's button sends from that copy.
                    Build.Button(go.transform, "buttonBuy", null, "Buy").onClick.AddListener((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), go, buy));
                    return go;
                });
            }
        }

        static void SendBuyUpwards(GameObject pack)
        {
            pack.SendMessageUpwards("OnTapBuy");
        }
    }
}
