/*
 * Sends sound code 9 to the AudioScript when an object named Horse touches this collider. A flag
 * ignores repeated contacts until the collision ends.
 */
using UnityEngine;

public class GenericCollider : MonoBehaviour
{
    private bool isColliding;

    private AudioScript mAudioScript;

    // Use this for initialization
    void Start ()
    {
        mAudioScript = GameObject.Find("HudCamera").GetComponent<AudioScript>();
    }
    
    // Update is called once per frame
    void Update ()
    {
        
    }

    void OnCollisionEnter (Collision collision)
    {
        if (collision.gameObject.name=="Horse" && !isColliding)
        {
            mAudioScript.playMusic(9);
            isColliding = true;
        }
    }

    void OnCollisionExit(Collision collisionInfo)
    {
        if (isColliding)
        {
            isColliding = false;
        }
    }
}
