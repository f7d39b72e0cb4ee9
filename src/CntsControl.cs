/*
 * Shows how many soldiers occupy a camp by switching a row of silhouette sprites between the full
 * and empty images from GameController.Asset.
 */
using UnityEngine;

public class CntsControl : MonoBehaviour 
{
    public SpriteRenderer[] sprites;

    void Awake () 
    {
	
	}

    //显示人物剪影
    public void ShowCnt(int cnt)
    {
        for (int i = 0; i < sprites.Length; i++)
        {
            // With four sprites and cnt 2, indices 0 and 1 turn full and indices 2 and 3 turn
            // empty.
            if (i < cnt)
            {
                sprites[i].sprite = GameController.Asset.spriteCampFull;
            }
            else
            {
                sprites[i].sprite = GameController.Asset.spriteCampEmpty;
            }
        }
    }

    //清空人物剪影
    public void ClearCnt()
    {
        // Resets the first sprite's tint before emptying all of them.
        sprites[0].color = Color.white;
        for (int i = 0; i < sprites.Length; i++)
        {
            sprites[i].sprite = GameController.Asset.spriteCampEmpty;
        }
    }
}
