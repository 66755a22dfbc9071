/*
 * Makes a sprite with a collider act as a press button. Each frame it casts a ray from the camera
 * at the touch or mouse position. When this object is hit, it swaps to the pressed sprite, shrinks
 * with an elastic tween and raises the down event. On release it restores scale and sprite and
 * raises the up event. Disabled buttons still track presses but show no feedback and raise no
 * events, while inactive ones ignore input entirely. Start fits scale and x position to the screen
 * aspect before recording the base scale the tweens use.
 */
using System;
using UnityEngine;

public class DialogButton:MonoBehaviour
{
	public Sprite texture1;
	public Sprite texture2;
	
	private bool isTouchDown;
	private bool isActive = true;

	public bool hasTexture;
	private bool disabled = false;
	private SpriteRenderer render;
	public Camera cam;
	/// <summary>
	/// Holds the pressed transform from press until release; the mouse path uses it to know a press
	/// is in progress.
	/// </summary>
	private Transform selected;
	
	/// <summary>
	/// Base scale captured in Start after the multiresolution adjustment; tweens shrink from it and
	/// return to it.
	/// </summary>
	private float px = 0;
	private float py = 0;
	
	/// <summary>
	/// Subtracted from the base scale while pressed, e.g. a base of 1.0 tweens to 0.5.
	/// </summary>
	public float offsetX = 0.5f;
	public float offsetY = 0.5f;

	/// <summary>
	/// Both default to on, so Start applies both adjustments in a single call.
	/// </summary>
	public bool MultiresPosition = true;
	public bool MultiresScale = true;
	public int DefaultScreenHeight = 640;
	public int DefaultScreenWidth = 960;

	public int Tagging = 0;

	public event Action<GameObject> TouchDown_Click_Event;
	public event Action<GameObject> TouchUp_Click_Event;
	
	void Start()
	{
		// Every button that starts forces landscape orientation.
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		if(cam == null) {
			// Falls back to the object tagged HUDCamera; Update needs cam for every raycast.
			cam = GameObject.FindGameObjectWithTag("HUDCamera").GetComponent<Camera>();
		}
		if(MultiresScale && MultiresPosition)
		{
			makeMultiresolution(true, true);
		}
		else
		{
			if(MultiresPosition)
				makeMultiresolution(false, true);
			if(MultiresScale)
				makeMultiresolution(true, false);
		}
		// Read after makeMultiresolution so the tween targets use the adjusted scale.
		px = transform.localScale.x;
		py = transform.localScale.y;
		
		// Normal and Selected rely on render, which is assigned only here.
		render = gameObject.GetComponent<SpriteRenderer>();
	}
	
	public void SetActive(bool s) {
		isActive = s;
	}
	
	public bool GetActive() {
		return isActive;
	}
	
	/// <summary>
	/// Disabled buttons still set isTouchDown and selected, but skip the sprite swap, the tweens
	/// and both events.
	/// </summary>
	public void SetDisable(bool s) {
		disabled = s;
	}

	public bool isDisabled()
	{
		return disabled;
	}                     
	
	public void Normal() {
		if(hasTexture)
			render.sprite = texture1;
	}
	
	public void Selected() {
		if(hasTexture)
			render.sprite = texture2; 
	}
	
	// Update is called once per frame
	void Update()
	{
		if(isActive) {
			Ray ray = cam.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
		 
			
			// On Android each touch is handled on its own; a press counts only if the ray hits,
			// within 100 units, a collider tagged Button that is this object.
			if(Application.platform == RuntimePlatform.Android){
				for(int i=0;i<Input.touchCount;i++) {
					Touch touch = Input.GetTouch(i);
					ray = cam.ScreenPointToRay(touch.position);
					if(touch.phase == TouchPhase.Began)
					{
					if(Physics.Raycast(ray,out hit,100.0f))
					{
							if(hit.collider.tag == "Button")
							{
							if(hit.collider.transform == this.transform)
							{
								selected = transform;
								isTouchDown = true;
							if(!disabled)
							{
								if(hasTexture)
									render.sprite = texture2;
									
								iTween.ScaleTo(this.transform.gameObject,
								iTween.Hash("x",px - offsetX,"y",py - offsetY,"time",.4f,"easetype",iTween.EaseType.easeOutElastic));
							
								if(TouchDown_Click_Event != null)
									TouchDown_Click_Event(this.transform.gameObject);
								}
								}
								}
							}
					}
					else if(touch.phase == TouchPhase.Ended)
					{
						// Any touch that ends releases a pressed button, even if it was another
						// finger or ended away from the button.
						if(isTouchDown)
						{
							isTouchDown = false;
						if(!disabled)
						{
							iTween.ScaleTo(this.transform.gameObject,
							               iTween.Hash("x",px,"y",py,"time",.4f,"easetype",iTween.EaseType.easeOutElastic));
							if(hasTexture)
								render.sprite = texture1;
								
							if(TouchUp_Click_Event != null)
								TouchUp_Click_Event(this.transform.gameObject);
						}
						}
					
						selected = null;
					}
				}
			}
			else  
			{
	            // On other platforms the mouse drives the button, and the Button tag is not
	            // checked.
	            if(Input.GetMouseButtonDown(0) && Physics.Raycast(ray,out hit,100.0f) && hit.collider.transform == this.transform)
				{
	                selected = transform;
	                isTouchDown = true;
						if(!disabled)
						{
							if(hasTexture)
								render.sprite = texture2;
						iTween.ScaleTo(this.transform.gameObject,
							iTween.Hash("x",px - offsetX,"y",py - offsetY,"time",.4f,"easetype",iTween.EaseType.easeOutElastic));
							
						if(TouchDown_Click_Event != null)
							TouchDown_Click_Event(this.transform.gameObject);
						}
	            }
	            // While the button is held and the pointer stays over the pressed object, the
	            // pressed look is reapplied each frame.
	            if (Input.GetMouseButton(0) && selected && !disabled)
	            {
	                if(Physics.Raycast(ray,out hit,100.0f) && selected == hit.collider.transform)
	                {
	                    if(isTouchDown)
	                    {
							if(hasTexture)
								render.sprite = texture2;
	                        iTween.ScaleTo(this.transform.gameObject,
	                                       iTween.Hash("x",px - offsetX,"y",py - offsetY,"time",.4f,"easetype",iTween.EaseType.easeOutElastic));
	                    }
	                    else
	                        iTween.ScaleTo(this.transform.gameObject,
	                                       iTween.Hash("x",px,"y",py,"time",.4f,"easetype",iTween.EaseType.easeOutElastic));
	                }
	            }
	            else if (Input.GetMouseButtonUp(0) && selected)
				{
	                // Release raises the up event even if the pointer has left the button, since
	                // only selected is checked.
	                if(isTouchDown)
	                {
	                    isTouchDown = false;
						if(!disabled)
						{
	                    iTween.ScaleTo(this.transform.gameObject,
	                                   iTween.Hash("x",px,"y",py,"time",.4f,"easetype",iTween.EaseType.easeOutElastic));
							if(hasTexture)
								render.sprite = texture1;
	                    
							if(TouchUp_Click_Event != null)
								TouchUp_Click_Event(this.transform.gameObject);
						}
	                }
					
					// Clearing selected ends the press, so the held branch stops running.
					selected = null;
	            } 
			}
		}
	}
	
	/// <summary>
	/// Builds a screen-space GUI rectangle centred on the button, with y flipped because GUI
	/// coordinates start at the top; Utils.getX and getY are applied to the sprite size.
	/// </summary>
	Rect createRect()
	{
		return new Rect(
			cam.WorldToScreenPoint(transform.position).x - Utils.getX(render.sprite.rect.width)/2,
			Screen.height - cam.WorldToScreenPoint(transform.position).y - Utils.getY(render.sprite.rect.height)/2,
				Utils.getX(render.sprite.textureRect.width),
			Utils.getY(render.sprite.textureRect.height)
			);
	}
	
	/// <summary>
	/// Scales x by the ratio of the real aspect to a 960 by 640 design, e.g. scale 1 on a 1280 by
	/// 720 screen becomes 1*640/960*1280/720, about 1.185. Local x position is scaled the same way;
	/// y is untouched.
	/// </summary>
	public void makeMultiresolution(bool MultiresScale, bool MultiresPosition) {
		float x = Screen.width;
		float y = Screen.height;
		
		float PrevScalex = transform.localScale.x;
		
		float newScaleX = (((PrevScalex*DefaultScreenHeight)/DefaultScreenWidth)*x)/y;
		
		if(MultiresScale)
			transform.localScale = new Vector3(newScaleX,transform.localScale.y,transform.localScale.z);
		if(MultiresPosition) {
			float tpos = (((transform.localPosition.x*DefaultScreenHeight)/DefaultScreenWidth)*x)/y;
			transform.localPosition = new Vector3(tpos,transform.localPosition.y,transform.localPosition.z);
		}
	}
	
}
