using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the gold won in this battle and the troops on the field against the population.
/// </summary>
public class TopBarUI : MonoBehaviour
{
    public RectTransform goldRect;
    public RectTransform populationRect;
    public RectTransform radarRect;
    public Text textGold;
    public Text textPopulation;

    void Update()
    {
        textGold.text = Mathf.FloorToInt(GameController.Game.gold).ToString();
        textPopulation.text = TeamA.Instance.currentTeamSize + "/" + TeamA.Instance.maxTeamSize;
    }
}
