/*
 * Counts down to the next local midnight on its Text, refreshing every 0.5 s once Init is called,
 * and stops when the object is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class WheelTimerUI : MonoBehaviour {
	System.DateTime toTime;
	Text text;
	// Use this for initialization
	void Start () {
		
	}

	void OnDisable(){
		CancelInvoke ("RefreshUI");
	}

	public void Init(){
		text = GetComponent<Text> ();
		toTime = System.DateTime.Today.AddDays (1);
		InvokeRepeating ("RefreshUI", 0f, 0.5f);
		text.color = Color.yellow;
	}

	void RefreshUI(){
		// Past midnight the count runs to the next one.
		if (System.DateTime.Now >= toTime) {
			toTime = System.DateTime.Today.AddDays (1);
		}
		System.TimeSpan timeLeft = toTime.Subtract (System.DateTime.Now);
		// Shows only hours, minutes and seconds, and turns an escaped "\n" in the term into a real
		// line break.
		text.text = string.Format(I2.Loc.LocalizationManager.GetTermTranslation ("REFRESH_REWARD").Replace("\\n","\n"), timeLeft.Hours, timeLeft.Minutes, timeLeft.Seconds);
	}
}
