using UnityEngine;
using DG.Tweening;

/// <summary>
/// Has no behaviour yet. UpdateUI does nothing.
/// </summary>
public class SkillInfoUI : MonoBehaviour
{


    // Use this for initialization
    void Start()
    {

    }

    public void UpdateUI()
    {
      
    }

}
