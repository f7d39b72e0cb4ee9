/*
 * Animates one reward popup item. It picks a sprite and text colour by reward type and shows the
 * amount. It then drifts up from a random spot while fading out, plays a pickup sound and returns
 * itself to the pool when the image fade ends.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RewardFxItem : MonoBehaviour
{

    public void Init(GameReward reward)
    {
        var image = GetComponent<Image>();
        var text = GetComponentInChildren<Text>();
        // Opacity is reset because the last use of this pooled item faded it to clear. A reward
        // type not listed below keeps whatever sprite and text colour it had before.
        image.color = Color.white;
        if (reward.rewardType == RewardType.GEMS)
        {
            image.sprite = GameController.Asset.spriteGems;
            text.color = Constant.COLOR_GEMS;
        }
        else if (reward.rewardType == RewardType.GOLD)
        {
            image.sprite = GameController.Asset.spriteGold;
            text.color = Constant.COLOR_GOLD;
        }
        else if (reward.rewardType == RewardType.PETROL)
        {
            image.sprite = GameController.Asset.spritePetrol;
            text.color = Constant.COLOR_PETROL;
        }
        else if (reward.rewardType == RewardType.EXP)
        {
            image.sprite = GameController.Asset.spriteExp;
            text.color = Constant.COLOR_XP;
        }
        else if (reward.rewardType == RewardType.LEADERSHIP)
        {
            // Leadership shows the medal sprite that matches PlayData.Medal rather than a fixed
            // icon.
            image.sprite = GameController.Asset.GetMedal(PlayData.Medal);
            text.color = Constant.COLOR_XP;
        }
        else if (reward.rewardType == RewardType.BIG_GEMS)
        {
            image.sprite = GameController.Asset.spriteGems;
            text.color = Constant.COLOR_GEMS;
        }
        else if (reward.rewardType == RewardType.FREESPIN)
        {
            image.sprite = GameController.Asset.spriteFreeSpin;
            text.color = Constant.COLOR_GEMS;
        }
        else if (reward.rewardType == RewardType.ARMY_E)
        {
            image.sprite = GameController.Asset.GetArmyByCode(reward.rewardCode);
            text.color = Constant.COLOR_GEMS;
        }
        else if (reward.rewardType == RewardType.ARMY_T)
        {
            image.sprite = GameController.Asset.GetArmyByCode(reward.rewardCode);
            text.color = Constant.COLOR_GEMS;
        }
        text.text = "+" + reward.amount;
        // The integer Random.Range draws x from -200 to 199. The item then rises 160 units over
        // 1.25 seconds, for example from (50, -40) to (50, 120).
        Vector2 toPos = new Vector2(Random.Range(-200, 200), Random.Range(0, -100));
        image.SetNativeSize();
        GetComponent<RectTransform>().anchoredPosition = toPos;
        toPos.y += 160;
        GetComponent<RectTransform>().DOAnchorPos(toPos, 1.25f);
        // Both fades start at 0.75 seconds and end at 1.75, after the move; only the image fade's
        // completion returns the item to the pool.
        image.DOColor(Color.clear, 1f).SetDelay(0.75f).SetEase(Ease.OutCirc).OnComplete(OnMoveComplete);
        text.DOColor(Color.clear, 1f).SetDelay(0.75f).SetEase(Ease.OutCirc);
        SoundManager.Instance.playSound(Resources.Load("Sound/11_UI/GetItem") as AudioClip);
    }

    void OnMoveComplete()
    {
        ObjectPoolManager.destroyPooled(this.gameObject);
    }

}
