/*
 * Draws a centred two-button modal popup with Unity's immediate-mode GUI. Initialize must run
 * before a popup is shown, because it picks the size and skin and lays out the rectangles that
 * OnGUI draws each frame. Showing a popup stores its texts and raises DisableAllTouchesEvent.
 * Clicking either button hides the popup, raises EnableAllTouchesEvent, and then raises
 * ClickButtonEvent with that button's label.
 */
using System;
using UnityEngine;

public class PMPopup : MonoBehaviour
{
	public event Action DisableAllTouchesEvent;
	public event Action EnableAllTouchesEvent;
	public event Action<string> ClickButtonEvent;
	
	private void OnDisableAllTouches()
	{
		if (DisableAllTouchesEvent != null)
		{
			DisableAllTouchesEvent();
		}
	}
	
	private void OnEnableAllTouches()
	{
		if (EnableAllTouchesEvent != null)
		{
			EnableAllTouchesEvent();
		}
	}	
	
	private void OnClickButton(string button)
	{
		if (ClickButtonEvent != null)
		{
			ClickButtonEvent(button);
		}
	}

	private struct  PopupParams{
		public string title;
		public string message;
		public string[] buttons;
	}
	
	private bool usePMPopup;
	private bool bigPopup;
	private GUISkin popupSkin;
	private Rect box;
	private Rect label;
	private Rect[] buttonRects;
	private PopupParams popupParams;

	public virtual void Initialize(Transform parent){ 
		if (parent != null) {
			transform.parent = parent;
			
		}
		PrepareParameters();  
	}
	
	/// <summary>
	/// The buttons array needs at least two labels, because OnGUI indexes both on every frame while
	/// the popup is up.
	/// </summary>
	public virtual void ShowPMPopup(string title, string message, string[] buttons){
		StartPMPopup (title,message,buttons);
	}
	
	protected void StartPMPopup(string title, string message, string[] buttons){
		popupParams.title = title;
		popupParams.message = message;
		popupParams.buttons = buttons;
		usePMPopup = true;
		OnDisableAllTouches ();
	}
	
	protected void PrepareParameters()
	{
		if (PM.Utils.PMLogger.DEBUG) {
			PM.Utils.PMLogger.Log("ACHTUNG PreparePMPopupParameters");
		}
		// Both dimensions must exceed 1000 pixels: a 1080x1920 screen gets the 600x300 retina
		// popup, while a 720x1280 screen gets the 300x150 one.
		if (Screen.width > 1000 && Screen.height > 1000) {
			bigPopup = true;
		} else {
			bigPopup = false;
		}
		
		float width, height;
		
		if (bigPopup) {
			width = 600;
			height = 300;
			popupSkin = (GUISkin)Resources.Load ("PluginManager/NativeIOS7Skin/NativeIOS7Skin_retina");	
			
		} else {
			width = 300;
			height = 150;
			popupSkin = (GUISkin)Resources.Load ("PluginManager/NativeIOS7Skin/NativeIOS7Skin");
		}
		
		PreparePopupRects (width, height);
	}
	
	private void PreparePopupRects(float width, float height) {
		if (PM.Utils.PMLogger.DEBUG) {
			PM.Utils.PMLogger.Log("ACHTUNG PreparePopupRects");
		}
		float centerX = Screen.width/2;
		float centerY = Screen.height/2;
		
		box = new Rect(centerX - width/2, centerY - height/2, width, height);
		
		float gap = width*0.01f;
		
		buttonRects = new Rect[2];
		// At width 300 and height 150 the gap is 3. Each button is 145.5 wide and 45 tall, with
		// its top 102 below the box top, so the two sit side by side in the lower 30%.
		buttonRects[0] = new Rect(box.x + gap, box.y +  height*0.7f - gap, width/2 - gap*1.5f, height*0.3f);
		buttonRects[1] = new Rect(centerX + gap/2, box.y +  height*0.7f - gap, width/2 - gap*1.5f, height*0.3f);
		
		// With the same numbers the label starts 30 below the box top and is 102 - 30 - 6 = 66
		// tall, which leaves two gaps above the buttons.
		float labelHeight = buttonRects[0].y - box.y - height*0.2f - 2*gap ;
		
		label = new Rect(box.x + gap, box.y + height*0.2f, width - gap, labelHeight );
		
	}

	private void OnGUI(){
		if (usePMPopup) {            
			GUI.skin = popupSkin;
			
			GUI.Box (box, popupParams.title);          	
			GUI.Label (label, popupParams.message);
			
			// Touches are re-enabled before the click is reported, so a handler that shows another
			// popup starts from enabled touches and disables them again.
			if (GUI.Button (buttonRects[0], popupParams.buttons[0])) {	
				OnEnableAllTouches();
				usePMPopup = false ;
				OnClickButton(popupParams.buttons[0]);
				
			}
			if (GUI.Button (buttonRects[1], popupParams.buttons[1])) {	
				OnEnableAllTouches();
				usePMPopup = false ;
				OnClickButton(popupParams.buttons[1]);
			}
			
			// Clears the skin so the popup's skin does not stay set after it is drawn.
			GUI.skin = null;
		}
	}
}
