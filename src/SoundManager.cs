using UnityEngine;

/// <summary>
/// Plays the game's sounds through the AudioSource on the same object.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;

    public AudioClip armyUpgradeClip;

    private AudioSource m_AudioSource;

    void Awake()
    {
        Instance = this;
        m_AudioSource = GetComponent<AudioSource>();
    }

    public void playSound(AudioClip clip)
    {
        m_AudioSource.PlayOneShot(clip);
    }

    /// <summary>
    /// path is a Resources path such as "Sound/4_Fire/E1".
    /// </summary>
    public void PlaySound(string path, Vector3 position)
    {
        AudioSource.PlayClipAtPoint(Resources.Load(path) as AudioClip, position);
    }

    public void PlayArmyUpgrade()
    {
        playSound(armyUpgradeClip);
    }
}
