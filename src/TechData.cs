/*
 * Unity asset with a tech's code, stat ratios, and prices and build times per level.
 */
using UnityEngine;

public class TechData : ScriptableObject {

    public string techCode;
    public float attackRatio = 0f;
    public float healthRatio = 0f;
    public float timeRatio = 0f;
    public Price[] buyPrice;
    public int[] buildSeconds;
}
