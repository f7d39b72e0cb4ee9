// Stands in for Digital Ruby's RainMaker (DigitalRuby.RainMaker): the 2D rain effect keeps its settings.
using UnityEngine;

namespace DigitalRuby.RainMaker
{
    public class RainScript2D : MonoBehaviour
    {
        [Range(0f, 1f)] public float RainIntensity;
    }
}
