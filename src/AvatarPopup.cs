/*
 * Lets the player pick one of the avatar buttons under a grid and save it as their avatar. Opening
 * copies the stored avatar into a pending selection. Each avatar tap only moves that selection and
 * re-tints the buttons. Done writes the selection back to PlayData and refreshes the picture on
 * UserUI.
 */
using UnityEngine;
using UnityEngine.UI;

public class AvatarPopup : BaseUI
{

    public RectTransform avatarGridTrans;

    /// <summary>
    /// Filled once, on the first UpdateUI, including inactive children; its order is the hierarchy
    /// order, so the button at index i must match the handler that sets i, as OnTapAvatar1 sets 0.
    /// </summary>
    Button[] buttonArr;

    int m_Selected = 0;

    void Start()
    {
    }

    public override void OnBringIn()
    {
        UpdateUI();
        gameObject.SetActive(true);
        SoundManager.Instance.playSound(Resources.Load("Sound/11_UI/Open") as AudioClip);
    }

    public override void OnDismiss()
    {

        gameObject.SetActive(false);
    }

    public void UpdateUI()
    {
        if (buttonArr == null)
        {
            buttonArr = avatarGridTrans.GetComponentsInChildren<Button>(true);
        }

        // Reloading from PlayData on every open drops a choice that was tapped but closed without
        // Done.
        m_Selected = PlayData.Avatar;
        UpdateAvatarUI();
    }


    void UpdateAvatarUI()
    {
        // The selected button's images turn white and all others gray; a selection past the last
        // button leaves every button gray.
        for (int i = 0; i < buttonArr.Length; ++i)
        {
            if (i == m_Selected)
            {
                foreach (Image btnImage in buttonArr[i].GetComponentsInChildren<Image>())
                {
                    btnImage.color = Color.white;
                }
            }
            else
            {
                foreach (Image btnImage in buttonArr[i].GetComponentsInChildren<Image>())
                {
                    btnImage.color = Color.gray;
                }
            }
        }
    }

    public void OnTapClose()
    {
        OnDismiss();
    }

    public void OnTapAvatar1()
    {
        m_Selected = 0;
        UpdateAvatarUI();
    }

    public void OnTapAvatar2()
    {
        m_Selected = 1;
        UpdateAvatarUI();
    }
    public void OnTapAvatar3()
    {
        m_Selected = 2;
        UpdateAvatarUI();
    }
    public void OnTapAvatar4()
    {
        m_Selected = 3;
        UpdateAvatarUI();
    }
    public void OnTapAvatar5()
    {
        m_Selected = 4;
        UpdateAvatarUI();
    }
    public void OnTapAvatar6()
    {
        m_Selected = 5;
        UpdateAvatarUI();
    }

    /// <summary>
    /// PlayData is written before UserUI.UpdateAvatar runs, because that method reads the avatar
    /// back from PlayData.
    /// </summary>
    public void OnTapDone()
    {
        PlayData.Avatar = m_Selected;
        OutGameUIManager.Instance.userUI.UpdateAvatar();
        OnDismiss();
    }
}
