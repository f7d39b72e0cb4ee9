using UnityEngine;

/// <summary>
/// Plays Frames at speed frames per update, then deactivates itself.
/// </summary>
[RequireComponent(typeof(SpriteRenderer))]		// This makes it so that if we drag the script onto an object without a SpriteRenderer component, it will add it for us.
public class SpriteAnimationDestroy : MonoBehaviour 
{
	/// <summary>
	/// Frame progress is counted per update, not per second, so playback speed depends on frame
	/// rate.
	/// </summary>
	public float speed;			// Frame progress added each update, 1 is extremely fast, 0.1 would be very slow
	private float Frame = 0;				// Tracks the current frame we are on
	public Sprite[] Frames;			    // Stores the images to create our animation with

	private SpriteRenderer Renderer;	// Stores our sprite renderer
	private bool isCompleted = false;
	
	void Start () 
	{
		Renderer = GetComponent<SpriteRenderer>();
		isCompleted = false;
		Frame = 0;
	}

	void Update () 
	{
		// Counts the frame up
		Frame += speed;

		// This converts the number, 'Frame', to an integer which we can use to determine which sprite to use
		// 0.5 will become 0, 1.6 will become 1, etc...
		int IntegerFrame = Mathf.FloorToInt(Frame);

		// If the frame is negative or there are no frames, reset and return.
		if (IntegerFrame < 0 || Frames == null) 
        {
            Frame = 0;
            return;
        }

		// If the current frame exceeds the total available frames we deactivate the object.
        if (IntegerFrame >= Frames.Length) 
		{
            // Frame is set to 0 so that a reactivated object replays from the start; Start runs
            // only once per object.
            Frame = Frames.Length;
            gameObject.SetActive(false);
            isCompleted = true;
            Frame = 0;
		    return;
		}

		// This assigns our sprite to the SpriteRenderer so it will be rendered.
        if (Frames[IntegerFrame] != Renderer.sprite)
        {
            Renderer.sprite = Frames[IntegerFrame];
        }
    }
}
