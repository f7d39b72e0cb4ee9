/*
 * Shows a plain countdown text for one building, tech or factory job, and raises one static event
 * with the job's code when it finishes. An Init overload stores one kind of data, clears the other
 * two and activates the object; OnEnable then starts a half-second refresh loop. Completion stops
 * the loop and deactivates the object, and OnDisable clears all three data fields.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ProgressTextUI : MonoBehaviour
{
    public static event Action<string> OnProgressComplete;

    public Text text;
    private string m_jobCode;
    private BuildingSaveData m_BuildingSaveData;
    private TechSaveData m_TechSaveData;
    private FactoryData m_FactoryData;

    // Use this for initialization
    void Start()
    {

    }

    void OnEnable()
    {
        InvokeRepeating("RefreshUI", 0f, 0.5f);
    }

    void OnDisable()
    {
        CancelInvoke("RefreshUI");
        // With every field cleared, a later enable without Init refreshes nothing instead of
        // showing an old job.
        m_BuildingSaveData = null;
        m_TechSaveData = null;
        m_FactoryData = null;
    }

    void RefreshUI()
    {
        // Init leaves only one data field set, so at most one branch runs, with building checked
        // first.
        if (m_BuildingSaveData != null)
        {
            double secondPassed = DateTime.Now.Subtract(m_BuildingSaveData.upgradeStartTime).TotalSeconds;
            if (m_BuildingSaveData.upgradeTimeLeft > secondPassed)
            {
                text.text = Util.GetTimeLeftFromSeconds((int)(m_BuildingSaveData.upgradeTimeLeft - secondPassed));
            }
            else
            {
                ProgressComplete();
            }
        }
        else if (m_TechSaveData != null)
        {
            // Refresh the Tech data to see if it's finish
            var data = GameController.Tech.GetTechSaveData(m_TechSaveData.techCode);

            int timeLeft = data.GetTimeLeftSeconds();
            if (timeLeft > 0)
            {
                text.text = TimeSpan.FromSeconds(timeLeft).ToString();
            }
            else
            {
                ProgressComplete();
            }
        }
        else if (m_FactoryData != null)
        {
            // As in the tech branch, current data is looked up by code instead of using the stored
            // object's own timer.
            var data = GameController.Factory.GetFactoryData(m_FactoryData.armyCode);
            int timeLeft = data.GetTimeLeftSeconds();
            if (timeLeft > 0)
            {
                text.text = TimeSpan.FromSeconds(timeLeft).ToString();
            }
            else
            {
                ProgressComplete();
            }
        }
    }

    public void Init(BuildingSaveData saveData)
    {
        m_BuildingSaveData = saveData;
        m_TechSaveData = null;
        m_FactoryData = null;
        m_jobCode = saveData.buildingCode;
        // The fields are set before activation so the loop that OnEnable starts sees this job; if
        // the object is already active, the running loop picks up the new data.
        gameObject.SetActive(true);
    }

    public void Init(TechSaveData saveData)
    {
        m_TechSaveData = saveData;
        m_BuildingSaveData = null;
        m_FactoryData = null;
        m_jobCode = saveData.techCode;
        gameObject.SetActive(true);
    }

    public void Init(FactoryData saveData)
    {
        this.m_FactoryData = saveData;
        m_TechSaveData = null;
        m_BuildingSaveData = null;
        m_jobCode = saveData.armyCode;
        gameObject.SetActive(true);

    }

    void ProgressComplete()
    {
        CancelInvoke("RefreshUI");

        if (OnProgressComplete != null)
        {
            OnProgressComplete(m_jobCode);
        }
        gameObject.SetActive(false);
    }
}
