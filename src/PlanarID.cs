using UnityEngine;

/// <summary>
/// Holds an integer id set in the inspector; it has no behaviour of its own.
/// </summary>
public class PlanarID : MonoBehaviour
{

	public int planarid;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}
}
