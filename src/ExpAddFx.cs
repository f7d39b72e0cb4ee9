using UnityEngine;

/// <summary>
/// Floating exp effect; TestUI holds one.
/// </summary>
public class ExpAddFx : MonoBehaviour
{
}
