/*
 * Holds references to one item entry's icon, name text and count text.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;

public class ItemNodeUI : MonoBehaviour {

	public Image imageIcon;
	public Text textName;
	public Text textCount;

	void Start () {
	
	}

	public void OnTapButton() {
	}
}
