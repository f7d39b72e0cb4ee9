/*
 * Shows either a green completed message or a yellow countdown to the next local midnight,
 * refreshed every half second.
 */
using System;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class TaskTimerUI : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    void OnDisable()
    {
        CancelInvoke("RefreshUI");
    }

    private DateTime toTime;
    private Text text;
    public void Init(bool ifComplete)
    {
        text = GetComponent<Text>();
        // Cancelling first keeps repeated Init calls from stacking refresh loops.
        CancelInvoke("RefreshUI");

        if (ifComplete)
        {
            text.text = LocalizationManager.GetTermTranslation("TASK_COMPLETE").Replace("\\n", "\n");
            text.color = Color.green;
        }
        else
        {
            toTime = DateTime.Today.AddDays(1);
            InvokeRepeating("RefreshUI", 0f, 0.5f);
            text.color = Color.yellow;
        }
    }

    void RefreshUI()
    {
        var timeLeft = toTime.Subtract(DateTime.Now);

        // Only hours, minutes and seconds are passed in: at 21:30:15 the target is midnight, so 2,
        // 29 and 45 fill the END_IN format.
        text.text = string.Format(LocalizationManager.GetTermTranslation("END_IN"), timeLeft.Hours, timeLeft.Minutes, timeLeft.Seconds);
    }
}
