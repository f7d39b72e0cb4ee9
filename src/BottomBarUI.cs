/*
 * Builds one AddArmyUI button under armyListTrans for each saved team entry and forwards the pause
 * and help taps to InGameUIManager.
 */
using UnityEngine;

public class BottomBarUI : MonoBehaviour
{
    public Transform armyListTrans;
    public GameObject armyButtonPref;

    void Start()
    {
        Init();
    }

    public void Init()
    {
        foreach (var teamData in GameController.Data.teamDataDict.Values)
        {
            GameObject buttonObj = Instantiate(armyButtonPref);
            buttonObj.transform.SetParent(armyListTrans);
            // SetParent keeps the world transform, so the scale is reset to match the layout.
            buttonObj.transform.rectTransform().localScale = Vector3.one;
            AddArmyUI ui = buttonObj.GetComponent<AddArmyUI>();
            ui.Init(teamData);
        }
    }


    public RectTransform GetArmyButton(int index)
    {
        // The index follows the child order of armyListTrans, which matches the order the buttons
        // were created in Init.
        return armyListTrans.GetChild(index).rectTransform();
    }

    public void OnTapPause()
    {
        InGameUIManager.Instance.GotoPauseUI();
    }

    public void OnTapQA()
    {
        InGameUIManager.Instance.GotoHelpUI();
    }


}
