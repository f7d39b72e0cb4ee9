/*
 * Animates an Image through Frames by global frame count, in play and edit mode (OnRenderObject
 * calls Update); Stop pauses it only while CanStop is set.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
[ExecuteInEditMode]
public class LegacyAnimateImage : MonoBehaviour
{
	public float speed;
	private float Frame;
	public Sprite[] Frames;
	Image Renderer;
	public bool CanStop;
	[SerializeField] bool IsStoped;
	void Start ()
	{
		Renderer = GetComponent<Image> ();
	}
	void Update ()
	{
		if (CanStop && IsStoped)
			return;
		// Example: speed 0.25 at frame 10 with 4 sprites gives 2.5, floored to sprite 2.
		Frame = Time.frameCount * speed % (Frames.Length);
		var intFrame = Mathf.FloorToInt (Frame);
		if (intFrame < 0 || Frames == null) {
			Frame = 0;
			return;
		}
		if (intFrame >= Frames.Length) {
			Frame = Frames.Length;
			return;
		}
		if (Frames [intFrame] != Renderer.sprite) {
			Renderer.sprite = Frames [intFrame];
		}
	}
	void OnRenderObject ()
	{
		if (!Application.isPlaying)
			Update ();
	}
	public void Play ()
	{
		IsStoped = false;
	}
	public void Stop ()
	{
		IsStoped = true;
	}
}
