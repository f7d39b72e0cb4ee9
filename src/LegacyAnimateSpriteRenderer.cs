/// <summary>
/// Steps the required SpriteRenderer through Frames at a rate tied to the global frame count. In
/// play mode Update drives it, and in the editor OnRenderObject does. Stop and Play toggle a pause
/// that only holds while CanStop is set.
/// </summary>
[UnityEngine.RequireComponent(typeof(UnityEngine.SpriteRenderer))]
[UnityEngine.ExecuteInEditMode]
public class LegacyAnimateSpriteRenderer : UnityEngine.MonoBehaviour
{
	// Animate this object's sprite by continually assinging sprites from this list
	public float speed = 0;
	private float Frame = 0;
	public UnityEngine.Sprite[] Frames;
	// Cached reference
	private UnityEngine.SpriteRenderer Renderer;
	// Stoping feature
	public bool CanStop = false;
	[UnityEngine.SerializeField]
	private bool IsStoped = false;
	// Use this for initialization
	private void Start ()
	{
		Renderer = GetComponent<UnityEngine.SpriteRenderer>();
	}

	// Update is called once per frame
	private void Update ()
	{
		if(CanStop && IsStoped) return;
		if(Frames==null)
		{
			Frame = 0;
			return;
		}
		// Index is frameCount*speed modulo the frame count. For example, speed 0.25 with 4 frames
		// shows each sprite for four frames.
		Frame = (UnityEngine.Time.frameCount*speed)%Frames.Length;
		int FrameI = UnityEngine.Mathf.FloorToInt(Frame);
		// A negative speed gives a negative remainder, so the sprite is left unchanged.
		if(FrameI<0 || Frames==null)
		{
			Frame = 0;
			return;
		}
		if(FrameI>= Frames.Length)
		{
			Frame = Frames.Length;
			return;
		}
		if(Frames[FrameI] != Renderer.sprite)
			Renderer.sprite = Frames[FrameI];
	}
	// Used to update thru editor
	private void OnRenderObject()
	{
		if(!UnityEngine.Application.isPlaying)
			Update();
	}
	public void Play()
	{
		IsStoped = false;
	}
	public void Stop()
	{
		IsStoped = true;
	}
}
