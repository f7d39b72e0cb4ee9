using UnityEngine;

/// <summary>
/// Test component that only holds a reference to an ExpAddFx.
/// </summary>
public class TestUI : MonoBehaviour {

    public ExpAddFx expFx;

	// Use this for initialization
	void Start () {
    }

}
