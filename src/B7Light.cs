/*
 * Pulses two groups of sprites. Every 5 seconds each group fades to full alpha over 0.5 s, then
 * fades back to zero starting 1.5 s later. The red group starts at 1 s and the blue group at 3 s,
 * so the two alternate. The getters read only the first renderer, while the setters write every
 * renderer in the group.
 */
using UnityEngine;
using DG.Tweening;

public class B7Light : MonoBehaviour {

    public SpriteRenderer[] redLights;
    public SpriteRenderer[] blueLights;
    void Start()
    {
        ClearLight();
        InvokeRepeating("DoRedLight", 1, 5);
        InvokeRepeating("DoBlueLight", 3, 5);
    }

    void ClearLight()
    {
    }

    void DoRedLight()
    {
        DOTween.ToAlpha(GetRedColor, SetRedColor, 1, 0.5f);
        DOTween.ToAlpha(GetRedColor, SetRedColor, 0, 0.5f).SetDelay(1.5f);
    }

    void DoBlueLight()
    {
        DOTween.ToAlpha(GetBlueColor, SetBlueColor, 1, 0.5f);
        DOTween.ToAlpha(GetBlueColor, SetBlueColor, 0, 0.5f).SetDelay(1.5f);
    }

    Color GetRedColor()
    {
        return redLights[0].color;
    }

    Color GetBlueColor()
    {
        return blueLights[0].color;
    }
    void SetRedColor(Color color)
    {
        for (int i = 0; i < redLights.Length; ++i)
        {
            redLights[i].color = color;
        }
    }

    void SetBlueColor(Color color)
    {
        for (int i = 0; i < blueLights.Length; ++i)
        {
            blueLights[i].color = color;
        }
    }
}
