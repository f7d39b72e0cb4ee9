/*
 * Drives a building's petrol pickup marker. A tap collects when the save data allows it; otherwise
 * the tap is passed to the parent BuildingUI. Collecting flies five pooled tokens from the marker
 * to the top bar's petrol icon and adds the amount when the last one lands. It also raises a
 * static event and plays three staggered sounds. The marker's visibility and size are polled once
 * a second, but only while the main UI is the last panel brought in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ResourceUI : MonoBehaviour
{
    public static event Action<Transform> OnPetrolCollected;

    public GameObject collectObj;
    private BuildingSaveData m_saveData;
    // Use this for initialization
    void Start()
    {
        // The save data is found by this GameObject's name, so the object must carry the code
        // GetBuildSaveData expects.
        m_saveData = GameController.Building.GetBuildSaveData(this.gameObject.name);
    }

    void OnEnable()
    {
        OutGameUIManager.OnPanelBringIn += OutGameUIManager_OnPanelBringIn;
    }

    void OnDisable()
    {
        OutGameUIManager.OnPanelBringIn -= OutGameUIManager_OnPanelBringIn;
        CancelInvoke("RefreshUI");
    }

    public void OnTapResource1()
    {
        if (CanCollect())
        {
            DoCollect();
        }
        else
        {
            transform.parent.GetComponent<BuildingUI>().OnTapResource1();
        }
        // This tint runs on every tap: grey over 0.3 seconds, then FadeBack returns it to white
        // over 0.2 seconds.
        this.GetComponent<SpriteRenderer>().DOColor(Color.grey, 0.3f).OnComplete(FadeBack);
    }


    public void OnTapResource2()
    {
        if (CanCollect())
        {
            DoCollect();
        }
        else
        {
            transform.parent.GetComponent<BuildingUI>().OnTapResource2();
        }
        this.GetComponent<SpriteRenderer>().DOColor(Color.grey, 0.3f).OnComplete(FadeBack);
    }

    public void OnTapResource3()
    {
        if (CanCollect())
        {
            DoCollect();
        }
        else
        {
            transform.parent.GetComponent<BuildingUI>().OnTapResource3();
        }
        this.GetComponent<SpriteRenderer>().DOColor(Color.grey, 0.3f).OnComplete(FadeBack);
    }

    void FadeBack()
    {
        this.GetComponent<SpriteRenderer>().DOColor(Color.white, 0.2f);
    }

    bool CanCollect()
    {
        return m_saveData.CanCollect();
    }

    void DoCollect()
    {
        // 收礦
        int collectVal = m_saveData.GetCollectVal();
        // The amount is read before RefreshCollect is called on the save data, and the last
        // token's callback uses that captured value.
        m_saveData.RefreshCollect();
        for (int i = 0; i < 5; i++)
        {

            // flyObj is declared inside the loop, so each completion callback returns its own
            // token to the pool.
            GameObject flyObj = ObjectPoolManager.createPooled(GameController.Asset.petrolObjPref);
            flyObj.transform.SetParent(OutGameUIManager.Instance.mainUI.topUI.transform);
            flyObj.transform.rectTransform().localScale = Vector3.one;
            // The start point is set while the token sits under topUI; SetParent then keeps its
            // world position by default when it moves under imagePetrol.
            flyObj.transform.rectTransform().anchoredPosition3D = OutGameUIManager.Instance.WorldToAnchorPos(collectObj.transform.position);
            flyObj.transform.SetParent(OutGameUIManager.Instance.mainUI.topUI.imagePetrol.transform);
            if (i == 4)
            {
                // With SetSpeedBased, 400 is a speed in units per second rather than a duration.
                // Delays of 0, 0.2, 0.4, 0.6 and 0.8 seconds stagger the tokens, and only the
                // fifth adds petrol.
                flyObj.transform.rectTransform().DOAnchorPos(OutGameUIManager.Instance.mainUI.topUI.imagePetrol.rectTransform.anchoredPosition, 400f).SetDelay(0.2f * i).SetEase(Ease.OutCubic).SetSpeedBased(true).OnComplete(() =>
                {
                    // 漲石油
                    PlayData.AddPetrol(collectVal);
                    ObjectPoolManager.destroyPooled(flyObj);
                });
            }
            else
            {

                flyObj.transform.rectTransform().DOAnchorPos(OutGameUIManager.Instance.mainUI.topUI.imagePetrol.rectTransform.anchoredPosition, 400f).SetDelay(0.2f * i).SetEase(Ease.OutCubic).SetSpeedBased(true).OnComplete(() =>
                {
                    ObjectPoolManager.destroyPooled(flyObj);
                });
            }

        }
        if (OnPetrolCollected != null)
        {
            OnPetrolCollected(transform);
        }

        StartCoroutine(PlayCollectSound());
        RefreshUI();

    }

    IEnumerator PlayCollectSound()
    {

        // One clip is loaded and played three times, at about 0.2, 0.6 and 1.0 seconds after the
        // collect.
        AudioClip getItemClip = Resources.Load("Sound/11_UI/GetItem") as AudioClip;
        yield return new WaitForSeconds(0.2f);
        SoundManager.Instance.playSound(getItemClip);

        yield return new WaitForSeconds(0.4f);

        SoundManager.Instance.playSound(getItemClip);

        yield return new WaitForSeconds(0.4f);

        SoundManager.Instance.playSound(getItemClip);
    }

    public bool IsGemsEnoughForCollect()
    {
        return PlayData.IsGemsEnough(m_saveData.GetCollectGems());
    }

    public int GetGemsCost()
    {
        return m_saveData.GetCollectGems();
    }

    public void DoGemsCollect()
    {
        m_saveData.FillCollect();
        DoCollect();
    }

    public void FillCollect()
    {
        m_saveData.FillCollect();
    }

    void RefreshUI()
    {
        if (m_saveData.CanCollect())
        {
            collectObj.SetActive(true);
            collectObj.transform.localScale = Vector3.one * m_saveData.GetCollectScale();
        }
        else
        {
            collectObj.SetActive(false);
        }
    }

    void OutGameUIManager_OnPanelBringIn(BaseUI panel)
    {
        CancelInvoke("RefreshUI");
        // Any panel cancels the poll, and only the main UI restarts it, so the marker isn't
        // updated behind other panels.
        if (panel == OutGameUIManager.Instance.mainUI)
        {
            InvokeRepeating("RefreshUI", 0f, 1f);
        }
    }
}
