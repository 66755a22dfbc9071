/*
 * Sets the object's local position once on wake, then each physics step moves it along its own
 * forward axis at Speed units per second.
 */
using UnityEngine;

public class AnimalMovement : MonoBehaviour
{
	public Vector3 LocalPosition;
	public float Speed = 0f;
	private Transform myTransform;
	
	
	void Awake()
	{
		this.myTransform = transform;	
		this.myTransform.localPosition = LocalPosition;
	}	

	// Use this for initialization
	void Start () 
	{
	}
	
	void FixedUpdate ()
	{		
		this.myTransform.Translate(Vector3.forward*Time.deltaTime*this.Speed);
	}
	
}
