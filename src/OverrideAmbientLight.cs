/*
 * Handles the room light switch. EnableAmbientLight plays an on or off line chosen by update,
 * scene and pumpkins. It then toggles the sky's master intensity between its starting value and a
 * dim minimum, and tweens the switch rotation, which Update writes to the switch transform each
 * frame.
 */
using UnityEngine;
using com.primitive.tweening;
using System.Linq;

/// <summary>
/// Script that overrides the ambient light.
/// </summary>
public class OverrideAmbientLight : MonoBehaviour
{
    public Color ambientLightColour;
    public Color lightOffColour;
    public AudioClip[] lightOffPumpkinCarvedClips;
    public AudioClip[] lightOffNoPumpkinCarvedClips;
    public AudioClip[] lightOnClips;
    public AudioClip[] lightOnKitchenClips;
    public AudioClip[] lightOnWinterClips;
    public AudioClip[] lightOffWinterClips;
    public Transform lightSwitchTransform;

    public Color currentAmbientLight { get; set; }
    public float currentEricLightIntensity { get; set; }
    public float lightSwitchRot { get; set; }

    public float ericLightDaylight = 0.33f;
    public float ericLightNight = 0.2f;

    private float lightSwitchOnRot = 35f;
    private float lightSwitchOffRot = -35f;

    private Color cachedColour;
    public Light ericLight;

    public mset.Sky sky;

    /// <summary>
    /// Flipped by ToggleLight on every EnableAmbientLight call; the sky intensity follows this flag
    /// rather than the enable argument.
    /// </summary>
    private bool isOn = true;
    private float maxIntensity;
    private float minIntensity = 0.1f;

    void ToggleLight()
    {

            isOn = !isOn;

            if (isOn)
            {
                // maxIntensity is the sky's masterIntensity read in Start, and off uses 0.1; Apply
                // pushes either value to the sky.
                sky.masterIntensity = maxIntensity;
            }
            else
            {
                sky.masterIntensity = minIntensity;
            }

        sky.Apply();
            
    }

    void Start()
    {
        maxIntensity = sky.masterIntensity;
         lightSwitchRot = lightSwitchOnRot;
    }

    void Update()
    {
		if ( lightSwitchTransform )
		{
	        lightSwitchTransform.localEulerAngles = new Vector3( lightSwitchRot, 0f, 0f );
		}
    }

    public void EnableAmbientLight( bool enable )
    {
		// In the winter update the winter clips replace all other lines, and the Christmas light
		// animation runs only while the light is being turned off.
		if ( MMCHUpdateManager.instance && MMCHUpdateManager.instance.currentActiveUpdate == MMCHUpdateManager.UpdateName.Winter )
		{
			NGUITools.PlayDialogRandom( enable ? lightOnWinterClips : lightOffWinterClips );

            if(christmasLightAnimator != null)
            {
                christmasLightAnimator.enabled = !enable;
            }           
		}
		else
		{
			// Play "on" or "off" dialogue
			if ( enable )
			{
				if ( TypedSingleton<SceneManager>.Instance && TypedSingleton<SceneManager>.Instance.currentlySelectedScene == SceneManager.SceneId.MMCHKitchen )
				{
					NGUITools.PlayDialogRandom( lightOnKitchenClips );
				}
				else
				{
					NGUITools.PlayDialogRandom( lightOnClips );
				}
			}
			else
			{
				// Turning off picks the pumpkin line when any active PumpkinController has a
				// candle.
				var carvablePumpkins = NGUITools.FindActive<PumpkinController>().Where( p => p.hasCandle );
				if ( carvablePumpkins.Count() > 0 )
				{
					NGUITools.PlayDialogRandom( lightOffPumpkinCarvedClips );
				}
				else
				{
					NGUITools.PlayDialogRandom( lightOffNoPumpkinCarvedClips );
				}
			}
		}
	
        ToggleLight();
    

        // Stopping earlier tweens on this object keeps a quick second press from competing with
        // one still running.
        Go.killAllTweensWithTarget(this);

        Debug.Log( "Ambient light enabled: " + enable );

        // The tween names the lightSwitchRot property by its string.
        float targetRot = enable ? lightSwitchOnRot : lightSwitchOffRot;

        // Tweens lightSwitchRot to 35 or -35 degrees over 0.1 seconds; Update applies it as the
        // switch's local X rotation.
        Go.to(this, 0.1f, new TweenConfig() 
            .floatProp("lightSwitchRot", targetRot, false) );

	}

    public TextureAnimator christmasLightAnimator;

    void OnDisable()
    {
    }
}
