using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class BaseScene
    {
        /// <summary>The base tutorial's overlay: shown by OutGameUIManager.Start while TutorialIndex &lt; 70.</summary>
        static partial void BuildTutorial(Transform canvas, OutGameUIManager ui)
        {
            GameObject tutorial = Host.Build.Child(canvas, "OutGameTutorialUI");
            tutorial.SetActive(false);
            OutGameTutorialUI tutorialUI = tutorial.AddComponent<OutGameTutorialUI>();
            GameObject maskObj = Host.Build.Child(tutorial.transform, "ArrowMask2");
            ArrowMask2 mask = maskObj.AddComponent<ArrowMask2>();
            mask.tutorialUI = tutorialUI;
            maskObj.AddComponent<Button>().onClick.AddListener(mask.OnTapMask);
            Host.Build.Wire(mask);
            tutorialUI.arrowMask = mask;
            Host.Build.Wire(tutorialUI);
            ui.tutorialUI = tutorialUI;
        }
    }
}
