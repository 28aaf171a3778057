/*
 * Switches menus on click, skipping the base class's dialogue-stopping step.
 */
using UnityEngine;



public class NGUISwitchMenuJukebox : NGUISwitchMenu {	
	
	
	public override void OnClick()
	{
		ExecuteSwitchMenu();	
	}	
}
