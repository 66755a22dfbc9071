using UnityEngine;

public class GravityScript : MonoBehaviour {

	public float range = 10.0f;
	private float speed = 15.0f;
	// Use this for initialization
	void Start() {
		
	}
	
	// Update is called once per frame
	void Update () {
		
		RaycastHit hit;												// Set up the raycast.
		
		// Only colliders in layer 9 are hit.
		int layerMask = 1 << 9;										// This would cast rays only against colliders in layer 9.
		
		// Casts from range above the object downward over range, so ground up to range above the
		// pivot is still found.
		Vector3 rayStart = new Vector3(this.transform.position.x,this.transform.position.y+range,this.transform.position.z);
		
		
		if(Physics.Raycast(rayStart, transform.TransformDirection(Vector3.down), out hit, range,layerMask))
		{
		
			
			if (hit.transform.tag==("Terrain"))
			{
				
				// Snaps to the hit point: (y + range) - distance equals the ground height.
				float groundHeight =  rayStart.y-hit.distance;
				this.transform.position = new Vector3(this.transform.position.x,groundHeight,this.transform.position.z);
				
				// Ground more than 0.5 above the pivot also lifts the object by one unit this
				// frame.
				if (hit.distance<range-.5)
					this.transform.Translate(Vector3.up);
				
			}			
			
		}
		else
		{
			
			rayStart = new Vector3(this.transform.position.x,this.transform.position.y+range,this.transform.position.z);
			// A slightly longer ray (range + 0.5) keeps an object just above the ground from
			// falling again.
			if(!Physics.Raycast(rayStart, transform.TransformDirection(Vector3.down), out hit, range+.5f,layerMask))
			{
				
				// With no ground below, it falls at a constant 15 units per second, not with
				// acceleration.
				transform.Translate(Vector3.down*speed*Time.deltaTime);
				
			}
		}
		
	
		
	}
}
