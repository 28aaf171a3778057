/*
 * Responds only to taps that hit its own collider, and then switches to the first active cupcake
 * menu if one exists.
 */
using UnityEngine;

public class ClubhouseCupcakeMachineController : MonoBehaviour 
{
    void OnTap(TapGesture gesture)
    {
        if (gesture.Hit.collider != GetComponent<Collider>())
        {
            return;
        }
        Debug.Log("ClubhouseController");
        NGUISwitchMenuCupcakes[] cakes = NGUITools.FindActive<NGUISwitchMenuCupcakes>();
        if (cakes.Length > 0)
        {
            cakes[0].ExecuteSwitchMenu();
        }
    }
}
