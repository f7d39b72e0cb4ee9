// Stands in for Digital Ruby's RainMaker (DigitalRuby.RainMaker): the 2D rain effect keeps its settings.
using UnityEngine;

namespace DigitalRuby.RainMaker
{
    public class BaseRainScript : MonoBehaviour
    {
        public Camera Camera;
        public bool FollowCamera = true;
        public AudioClip RainSoundLight, RainSoundMedium, RainSoundHeavy;
        [Range(0f, 1f)] public float RainIntensity;
        public ParticleSystem RainFallParticleSystem;
        public ParticleSystem RainExplosionParticleSystem;
        public ParticleSystem RainMistParticleSystem;
        [Range(0f, 1f)] public float RainMistThreshold = 0.5f;
        public AudioClip WindSound;
        public float WindSoundVolumeModifier = 0.5f;
        public bool EnableWind = true;
    }

    public class RainScript2D : BaseRainScript
    {
        public float RainHeightMultiplier = 0.15f;
        public float RainWidthMultiplier = 1.5f;
        public LayerMask CollisionMask = -1;
        public float CollisionLifeTimeRain = 0.02f;
        public float RainMistCollisionMultiplier = 0.75f;
    }
}
