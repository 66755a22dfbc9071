/*
 * Finds the horse's PlayerClickListener on wake and logs the name of any object that collides with
 * or enters this trigger.
 */
using UnityEngine;

public class HurdleLogic : MonoBehaviour
{
	private PlayerClickListener player_clickListener;

	void Awake()
	{
		player_clickListener = GameObject.Find("Horse_Prefab").GetComponent<PlayerClickListener>();
	}
	
	void OnCollisionEnter (Collision other)
	{
		print ("collided with    " + other.gameObject.name);
	}
	
	void OnTriggerEnter(Collider other)
	{
		print ("Triggered with    " + other.gameObject.name);
	}
}
