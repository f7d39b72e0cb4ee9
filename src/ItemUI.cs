/*
 * Item screen that shows or hides its own GameObject on bring-in and dismiss, and returns to the
 * main screen when closed.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemUI : BaseUI 
{
    public GameObject itemPrefab;

    public Image imageTab1;
    public Image imageTab2;
    public Image imageTab3;

	void Start () 
	{
	}

	public override void OnBringIn()
	{
        this.gameObject.SetActive(true);
	}
	
	public override void OnDismiss()
	{
        this.gameObject.SetActive(false);
	}

    public void OnTapClose()
    {
        OutGameUIManager.Instance.GotoMainUI();
    }

    public void OnTapTab1()
    {

    }

    public void OnTapTab2()
    {

    }

    public void OnTapTab3()
    {

    }
}
