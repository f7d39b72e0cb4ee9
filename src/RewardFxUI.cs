/*
 * Shows a batch of rewards, spawning one pooled RewardFxItem every 0.25 seconds, and hides the
 * panel one second after the last spawn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class RewardFxUI : BaseUI
{
    public GameObject rewardPref;
    // Use this for initialization
    void Start()
    {

    }

    public override void OnBringIn()
    {
        gameObject.SetActive(true);
    }

    public override void OnDismiss()
    {
        gameObject.SetActive(false);
    }

    public void Init(GameReward[] rewards)
    {
        for (int i = 0; i < rewards.Length; i++)
        {
            StartCoroutine(DoAnim(rewards[i], i * 0.25f));
        }
        // For 3 rewards, items spawn at 0, 0.25 and 0.5 seconds and OnDismiss runs at 1.75
        // seconds.
        Invoke("OnDismiss", rewards.Length * 0.25f + 1);
    }

    IEnumerator DoAnim(GameReward reward, float time)
    {
        yield return new WaitForSeconds(time);

        var itemObj = ObjectPoolManager.createPooled(rewardPref);
        itemObj.transform.SetParent(transform);
        itemObj.transform.localPosition = Vector3.zero;
        itemObj.transform.localScale = Vector3.one;
        itemObj.GetComponent<RewardFxItem>().Init(reward);
    }
}
