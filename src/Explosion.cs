/*
 * Plays a sprite sequence once by advancing a fractional frame counter each Update, then hands the
 * object back to the pool after the last sprite. OnEnable resets the counter so a reused object
 * replays from the start, and in edit mode rendering drives Update for previewing.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer)), ExecuteInEditMode()]
public class Explosion : MonoBehaviour
{

    [SerializeField()]
    private float Frame;
    public Sprite[] Frames;
    public float speed = 1f;
    private SpriteRenderer Renderer;
    private bool isDestroy;

    void OnEnable()
    {
        Renderer = GetComponent<SpriteRenderer>();
        Frame = 0;
        isDestroy = false;
    }

    void Update()
    {
        if (isDestroy)
        {
            return;
        }
        int imageNumber = Mathf.FloorToInt(Frame);
        if (imageNumber < 0 || Frames == null)
        {
            Frame = 0;
            return;
        }
        else if (imageNumber >= Frames.Length)
        {
            Frame = Frames.Length;
            SelfDestroy();
            return;
        }
        if (Frames[imageNumber] != Renderer.sprite)
        {
            Renderer.sprite = Frames[imageNumber];
        }
        // Speed counts frames per Update call, so 0.5 shows each sprite for two calls.
        Frame += speed;
    }

    void OnRenderObject()
    {
        if (!Application.isPlaying)
        {
            Update();
        }
    }

    private void SelfDestroy()
    {
        // Keeps later Updates from calling the pool again.
        isDestroy = true;
        ObjectPoolManager.destroyPooled(gameObject);
    }
}
