/*
 * Empty abstract MonoBehaviour base for Unity component modules to derive from.
 */
using UnityEngine;

public abstract class BaseModule : MonoBehaviour
{

}
