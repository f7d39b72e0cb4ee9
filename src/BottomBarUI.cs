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
        // One button per saved team entry, in dictionary order; GetArmyButton indexes follow that
        // order.
        foreach (var tpl in GameController.Data.teamDataDict.Values)
        {
            GameObject obj = (GameObject)GameObject.Instantiate(armyButtonPref);
            obj.transform.SetParent(armyListTrans);
            // Reset scale after reparenting, since the parent's scale would otherwise be
            // compensated into it.
            obj.transform.rectTransform().localScale = Vector3.one;
            AddArmyUI ui = obj.GetComponent<AddArmyUI>();
            ui.Init(tpl);
        }
    }


    public RectTransform GetArmyButton(int index)
    {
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
