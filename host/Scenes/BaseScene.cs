using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Scene 1: the home base. One canvas holds OutGameUIManager and every panel; each part of the base is
    /// built by its own partial method (files BaseScene.*.cs).
    /// </summary>
    public static partial class BaseScene
    {
        public static void Build()
        {
            BuildWorld();
            GameObject canvas = Host.Build.Root("Canvas", true);
            canvas.AddComponent<Canvas>();
            OutGameUIManager ui = canvas.AddComponent<OutGameUIManager>();
            ui.CanvasRect = (RectTransform)canvas.transform;
            BuildBase(canvas.transform, ui);
            BuildPlayer(canvas.transform, ui);
            BuildCampaign(canvas.transform, ui);
            BuildChat(canvas.transform, ui);
            BuildTutorial(canvas.transform, ui);
            canvas.SetActive(true);
        }

        /// <summary>A panel, hidden until OutGameUIManager brings it in.</summary>
        static T Panel<T>(Transform canvas, string name) where T : Component
        {
            GameObject go = Host.Build.Child(canvas, name);
            go.SetActive(false);
            return go.AddComponent<T>();
        }

        /// <summary>A button inside a prefab: its listener is the prefab's own component, so copies call their own.</summary>
        static Button PrefabButton(Transform parent, string name, UnityAction onClick, string label = null)
        {
            Button button = Host.Build.Button(parent, name, null, label);
            button.onClick.AddListener(onClick);
            return button;
        }

        /// <summary>The camera and the base map objects outside the canvas.</summary>
        static partial void BuildWorld();
        /// <summary>Main panel, bars, buildings, upgrade, army, tech, popups.</summary>
        static partial void BuildBase(Transform canvas, OutGameUIManager ui);
        /// <summary>Tasks, profile, name, avatar, shop, battle log.</summary>
        static partial void BuildPlayer(Transform canvas, OutGameUIManager ui);
        /// <summary>Chapters, level map, level popup, rankings, versus search.</summary>
        static partial void BuildCampaign(Transform canvas, OutGameUIManager ui);
        /// <summary>The chat panel.</summary>
        static partial void BuildChat(Transform canvas, OutGameUIManager ui);
        /// <summary>The base tutorial and its mask.</summary>
        static partial void BuildTutorial(Transform canvas, OutGameUIManager ui);
    }
}
