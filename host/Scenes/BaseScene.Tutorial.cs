using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class BaseScene
    {
        /// <summary>
        /// The base tutorial over the panels (built last, so it sits on top): OutGameUIManager.Start shows it
        /// while TutorialIndex &lt; 70. Its raycaster is the mask's; pressing the mask is a tap on the dim.
        /// </summary>
        static partial void BuildTutorial(Transform canvas, OutGameUIManager ui)
        {
            OutGameTutorialUI tutorialUI = Panel<OutGameTutorialUI>(canvas, "OutGameTutorialUI");
            ArrowMask2 mask = Host.Build.Child(tutorialUI.transform, "ArrowMask2").AddComponent<ArrowMask2>();
            mask.tutorialUI = tutorialUI;
            mask.graphicRaycaster = tutorialUI.gameObject.AddComponent<GraphicRaycaster>();
            mask.gameObject.AddComponent<Button>().onClick.AddListener(mask.OnTapMask);
            Host.Build.Wire(mask);
            mask.arrowRect.gameObject.AddComponent<Image>().sprite = Host.Build.Sprite("arrow");
            tutorialUI.arrowMask = mask;
            tutorialUI.contentRect = (RectTransform)Host.Build.Child(tutorialUI.transform, "contentRect").transform;
            tutorialUI.textContent = Host.Build.Part<Text>(tutorialUI.contentRect, "textContent");
            Host.Build.Wire(tutorialUI);
            ui.tutorialUI = tutorialUI;
        }
    }
}
