/*
 * Runs a cupcake-decorating minigame. Colour buttons add units of four icing colours to a bowl.
 * Pulling the handle drains the bowl onto the cupcake as frosting or sprinkles, dragging spreads
 * the frosting through staged sprites, and a boxing animation swaps in a fresh cupcake.
 * IcingButton fills icingLevels, Update mixes those counts into the bowl's colour and fill every
 * frame and draws the frosting and sprinkle sprites from frostingState and sprinkles, DrainBowl
 * empties the bowl and sets that state, and OnIcingDrag advances it. icingLevels is created in
 * OnEnable, so Update and the buttons need OnEnable to have run first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CupcakeController : MonoBehaviour {
    /// <summary>
    /// Pairs an exact count of each icing colour with a clip. IcingButton compares the first four
    /// entries of colourLevels with icingLevels, so both need at least four entries.
    /// </summary>
    [System.Serializable]
    public class SpecialColour{
        public int[] colourLevels;
        public AudioClip sample;
        
    }

    /// <summary>
    /// The order matches the icingLevels indices and IcingButton0 to IcingButton3. Update uses Blue
    /// and Red to pick fixed colours.
    /// </summary>
    enum ColourNames {
        White,
        Blue,
        Yellow,
        Red
    };
    public SpecialColour[] specialColours;
    public Color[] icingColours;
    public Color[] fakeIcingColours;
  
    public UISprite icingBowlSprite;
    public UISprite[] frostingStateSprites;
    public UISprite[] frostingHighlightStateSprites;
    public UISprite[] sprinkleStateSprites;
    public UISpriteAnimation gearsAnim;
    public UISpriteAnimation spoutAnim;
    public UISprite[] spoutLiquidSprites;
    public UITexture pipeTexture;
    public UISprite[] frostingFallAnims;
    public UISprite[] sprinklesFallAnims;
    public float pipeShakeDegrees = 5;

    int _frostingState;
    /// <summary>
    /// Any assignment, including the increment in OnIcingDrag, also clears sprinkles, so new
    /// frosting or a further spread stage removes sprinkles already applied. A value of 0 means
    /// unfrosted, and n shows frosting sprite n-1.
    /// </summary>
    int frostingState { 
        get { return _frostingState; }
        set { _frostingState = value; sprinkles = false; }
    }
    Color frostingColour;
    Color sprinklesColor;
    public bool sprinkles;

    public UIToggle sprinklesCheckbox;
    public UIToggle frostingCheckbox;
    public AudioClip[] spreadFrostingDialogs;
    public AudioClip[] sprinklesAppliedDialogs;
    public AudioClip sfxCupcakeLever;
    public AudioClip sfxFrostingSplat;
    public AudioClip sfxSprinkles;

    public CupcakeHandle cupcakeHandle;
    public UITexture[] cupcakeSprites;
    int currentCupcakeSprite;
    public UITexture cupcakeShadowSprite;
    public AudioClip sfxWrapCupcake;
    public AudioClip sfxNewCupcake;
    public Collider cupcakeClickCollider;
    public UITexture boxTexture;
    Vector3 boxLocalPosition;
    public AudioClip introVO;

    /// <summary>
    /// Total units in the bowl, summed from icingLevels on every read. IcingButton keeps it at or
    /// below maxIcingLevel.
    /// </summary>
    int IcingLevel{
        get{
            int total = 0;
            foreach (int icingLevel in icingLevels) {
                total += icingLevel;
            }
            return total;
        }
    }
    public int maxIcingLevel = 7;

    float distanceDragged;
    int[] icingLevels;
    public float bowlSpriteFullFill = 0.79f;
    /// <summary>
    /// Runs from 1 down to 0 while DrainBowl plays and scales the bowl fill in Update. Any value
    /// below 1 means a drain is in progress.
    /// </summary>
    private float bowlDrainAmount = 1;

    public AudioClip[] bowlFullAudioClip;
    public AudioClip[] frostingCompletelySpreadClips;
    public AudioClip[] sfxFrostingState;
    public AudioClip[] readyToFrostAudioClip;
    public AudioClip sfxColourSquirt;

    /// <summary>
    /// Pulling the arm with an empty or draining bowl does nothing.
    /// </summary>
    public void OnActivateArm() {
        // The bowlDrainAmount check keeps a second pull from starting a drain that overlaps the
        // first.
        if (IcingLevel == 0 || bowlDrainAmount < 1)
            return;
        StartCoroutine(DrainBowl());
    }

    /// <summary>
    /// Enables only the frame at index and tints every frame. An index of -1 hides them all.
    /// </summary>
    void ActivateFallAnim(UISprite[] fallAnims, int index, Color color) {
        for (int i = 0; i < fallAnims.Length; i++) {
            fallAnims[i].enabled = i == index;
            fallAnims[i].color = color;
        }
        
    }

    /// <summary>
    /// Plays the lever sound, then lowers bowlDrainAmount by deltaTime until it reaches 0 (about
    /// one second). It then clears the levels, shakes the pipe, steps through the fall frames 0.2 s
    /// apart, records frosting or sprinkles and sets the checkbox.
    /// </summary>
    IEnumerator DrainBowl() {
        NGUITools.PlaySound(sfxCupcakeLever);
        while (bowlDrainAmount > 0) {
            bowlDrainAmount -= Time.deltaTime;
            yield return null;
        }
        // Clearing the levels makes Update draw an empty bowl. Update only remixes the colour
        // while IcingLevel is above 0, so icingBowlSprite.color keeps the last mix, and that
        // colour is used by the fall frames and the stored colours below.
        bowlDrainAmount = 1;
        for (int i = 0; i < icingLevels.Length; i++) {
            icingLevels[i] = 0;
        }

        Go.to(pipeTexture.transform, 0.5f, new TweenConfig().shake(new Vector3(0, 0, pipeShakeDegrees), ShakeType.Eulers));
        yield return new WaitForSeconds(0.5f);
        // Cupcake clicks stay off until ResetCake turns the collider back on.
        cupcakeClickCollider.enabled = false;
        bool isSprinkles = sprinklesCheckbox.value;
        NGUITools.PlaySound(isSprinkles? sfxSprinkles : sfxFrostingSplat);
        UISprite[] fallAnims = isSprinkles ? sprinklesFallAnims : frostingFallAnims;

        for (int i = 0; i < fallAnims.Length; i++) {
            ActivateFallAnim(fallAnims, i, icingBowlSprite.color);
            yield return new WaitForSeconds(0.2f);
        }
        ActivateFallAnim(fallAnims, -1, icingBowlSprite.color);

        if (isSprinkles) { 
            sprinkles = true;
            sprinklesColor = icingBowlSprite.color;
            NGUITools.PlayDialogRandom(sprinklesAppliedDialogs);
        } else { 
            // Starts at the first frosting stage. The setter also clears sprinkles, so new
            // frosting covers old sprinkles.
            frostingState = 1;
            frostingColour = icingBowlSprite.color;
            NGUITools.PlayDialogRandom(spreadFrostingDialogs);
        }
        frostingCheckbox.value = true;
    }

    void ResetCake() {
        ResetCake(true);
    }

    /// <summary>
    /// Hides the cupcake and shows the box at its saved start position. It then tweens the box 500
    /// units along x over 1 s, and after 1.5 s shows the other cupcake sprite and clears the icing
    /// counts.
    /// </summary>
    IEnumerator PlayCupcakeBoxingAnim() {
        Analytics.DMOAnalyticsSimpleEvent("CupcakeMade");
        Debug.Log(cupcakeSprites.Length);
        for (int i = 0; i < cupcakeSprites.Length; i++) {
            cupcakeSprites[i].enabled = false;
        }
        cupcakeShadowSprite.enabled = false;
        boxTexture.enabled = true;
        boxTexture.transform.localPosition = boxLocalPosition;
        NGUITools.PlaySound(sfxWrapCupcake);
        yield return new WaitForSeconds(0.5f);
        Go.to(boxTexture.transform, 1f, new TweenConfig().localPosition(new Vector3(500,0,0),true));
        yield return new WaitForSeconds(1.5f);
        NGUITools.PlaySound(sfxNewCupcake);
        // XOR with 1 alternates between 0 and 1, so successive boxings switch between the first
        // two entries of cupcakeSprites.
        currentCupcakeSprite ^= 1;
        for (int i = 0; i < cupcakeSprites.Length; i++) {
            cupcakeSprites[i].enabled = i == currentCupcakeSprite;
        }
        cupcakeShadowSprite.enabled = true;
        ResetColours();
        
    }

    /// <summary>
    /// Clears the sprites and the state at once, while the boxing coroutine it starts keeps running
    /// for about two more seconds.
    /// </summary>
    void ResetCake(bool playAnimation) {
        Debug.Log("Reset cake");

        if (playAnimation)
        {
            StartCoroutine(PlayCupcakeBoxingAnim());
        }
        foreach (var sprite in frostingStateSprites) {
            sprite.enabled = false;
        }
        foreach (var sprite in frostingHighlightStateSprites) {
            sprite.enabled = false;
        }
        foreach (var sprite in sprinkleStateSprites) {
            sprite.enabled = false;
        }
        // Setting 0 also clears sprinkles through the property setter. Re-enabling the collider
        // undoes the disabling done in DrainBowl.
        frostingState = 0;
        cupcakeClickCollider.enabled = true;
    }

    void Start() {
        // Saved once so that each boxing starts the box from the same place, even though the
        // previous tween moved it.
        boxLocalPosition = boxTexture.transform.localPosition;
        sprinklesCheckbox.value = false;
    }

    void OnEnable() {
        frostingCheckbox.value = true;
        cupcakeClickCollider.enabled = true;
        // One counter per icing colour. It is reallocated on every enable, so the bowl starts
        // empty each time the controller is shown.
        icingLevels = new int[icingColours.Length];
        icingBowlSprite.fillAmount = 0;
        frostingState = 0;
        boxTexture.enabled = false;

        gearsAnim.enabled = false;
        spoutAnim.enabled = false;
        NGUITools.PlayDialog(introVO);
    }

    public void OnIcingDrag(Vector2 delta) {

        // Drag only counts once frosting has landed.
        if (frostingState > 0)
        {
            distanceDragged += delta.magnitude;
            Debug.Log("Total drag dist: " + distanceDragged);
            // Every 500 units of accumulated drag advance one stage, up to
            // frostingStateSprites.Length. The clip is chosen by the state before the increment:
            // with 3 stage sprites, going from 1 to 2 plays sfxFrostingState[1], and going from 2
            // to 3 plays [2] and then the completion dialog.
            if (distanceDragged > 500 && frostingState < frostingStateSprites.Length )
            {

                NGUITools.PlaySound(sfxFrostingState[frostingState]);
                frostingState++;
                distanceDragged = 0;
                if (frostingState == frostingStateSprites.Length)
                {
                    NGUITools.PlayDialogRandom(frostingCompletelySpreadClips);

                }
            }
        }
        else
        {
            Debug.Log("I HAVE NO FROSTUNG BUT I MUST SPREAD");
        }
    }

    public void IcingButton0()
    {
        IcingButton(0);
    }
    public void IcingButton1()
    {
        IcingButton(1);
    }
    public void IcingButton2()
    {
        IcingButton(2);
    }
    public void IcingButton3()
    {
        IcingButton(3);
    }

    public void FrostingButton() { 
        
    }

    public void ResetColours()
    {
        for (int i = 0; i < icingLevels.Length; i++)
        {
            icingLevels[i] = 0;
        }
    }

    void StartGearsAndSpout() {
        gearsAnim.enabled = true;
        spoutAnim.enabled = true;
        gearsAnim.Reset();
        spoutAnim.Reset();
        // Both animations run for 1.5 s from the latest press, then StopAnim halts and rewinds them.
        StopCoroutine("StopAnim");
        // The string form is used because StopCoroutine by name only stops coroutines that were
        // started by name.
        StartCoroutine("StopAnim");
    }

    IEnumerator StopAnim() {
        yield return new WaitForSeconds(1.5f);
        gearsAnim.enabled = false;
        spoutAnim.enabled = false;
        gearsAnim.Reset();
        spoutAnim.Reset();
    }

    void IcingButton(int buttonIndex)
    {
        // Adds a unit only while the total is below maxIcingLevel. With the default of 7, an
        // eighth press plays a bowl-full dialog instead.
        if (IcingLevel < maxIcingLevel)
        {
            icingLevels[buttonIndex]++;
            foreach (var sprite in spoutLiquidSprites) {
                sprite.color = fakeIcingColours[buttonIndex];
            }
            NGUITools.PlaySound(sfxColourSquirt);
            StartGearsAndSpout();

            //Find special colour combinations
            bool specialColourFound = false;
            // Every matching entry plays its sample, because the loop does not stop at the first
            // match.
            foreach (var specColour in specialColours) {
                if (specColour.colourLevels[0] == icingLevels[0] && specColour.colourLevels[1] == icingLevels[1] && specColour.colourLevels[2] == icingLevels[2] && specColour.colourLevels[3] == icingLevels[3]) {
                    Debug.Log("Found special colour");
                    NGUITools.PlaySound(specColour.sample);
                    specialColourFound = true;
                }
            }

            // Prompts the player to use the handle once the bowl holds at least two units, unless
            // a special colour just matched or sprinkles mode is on.
            if (!specialColourFound && IcingLevel >= 2 && !sprinklesCheckbox.value) { 
                Go.to(cupcakeHandle.transform, 0.5f, new TweenConfig().shake(new Vector3(0, 0, pipeShakeDegrees), ShakeType.Eulers));
                NGUITools.PlayDialogRandom(readyToFrostAudioClip);
            }
        }
        else
        { 
            NGUITools.PlayDialogRandom(bowlFullAudioClip);
        }
    }

    public void OnCupcakeClicked() {
        Debug.Log("OnCupcakeClicked");
        // Clicking an unfrosted cupcake while the bowl holds icing shakes the handle as a hint.
        if (frostingState == 0 && IcingLevel > 0) {
            Go.to(cupcakeHandle.transform, 0.5f, new TweenConfig().shake(new Vector3(0, 0, pipeShakeDegrees), ShakeType.Eulers));
            NGUITools.PlayDialogRandom(readyToFrostAudioClip);
        }
    }

	// Update is called once per frame
	void Update () {
        // Fill is total / max × drain progress × bowlSpriteFullFill. For example, 7 of 7 units
        // undrained gives 0.79, and 3 units half drained gives 3 × 0.5 / 7 × 0.79 ≈ 0.17.
        icingBowlSprite.fillAmount = (float)IcingLevel * bowlDrainAmount / maxIcingLevel;
        icingBowlSprite.fillAmount *= bowlSpriteFullFill;

        if (IcingLevel > 0)
        {

            float[] colourPercentages = new float[icingLevels.Length];
            for (int i = 0; i < colourPercentages.Length; i++)
            {
                // Each colour's share of the bowl. For example, 1 blue and 3 yellow give 0, 0.25,
                // 0.75, 0.
                colourPercentages[i] = (float)icingLevels[i] / (float)IcingLevel;
            }

            Color newColour = RGBToCMYK.MixColoursAsCMYK(icingColours, colourPercentages);
            // Near-pure blue or red replaces the mix with a fixed colour. With 7 units, anything
            // short of pure fails, since 6/7 ≈ 0.86.
            if (colourPercentages[(int)ColourNames.Blue] > 0.9f)
            {
                newColour = new Color32(0, 177, 241, 255);
            }
            else if (colourPercentages[(int)ColourNames.Red] > 0.9f)
            {
                newColour = new Color32(247, 25, 16, 255);

            }
            icingBowlSprite.color = newColour;
        }

        // Shows stage frostingState-1 with its highlight, tinted with the stored frosting colour,
        // and shows none at state 0. The highlight array must be at least as long as the stage
        // array.
        for (int i = 0; i < frostingStateSprites.Length; i++)
        {
            frostingStateSprites[i].enabled = i == frostingState - 1;
            frostingHighlightStateSprites[i].enabled = i == frostingState - 1;
            frostingStateSprites[i].color = frostingColour;
            frostingStateSprites[i].MarkAsChanged();
        }
        // Sprinkles reuse the frosting stage number as their sprite index. An index of -1 hides
        // them all when none are applied.
        int stateSpriteIndex = frostingState;
        if (!sprinkles) { 
            stateSpriteIndex = -1;
        }
        for (int i = 0; i < sprinkleStateSprites.Length; i++) { 
            sprinkleStateSprites[i].gameObject.active = i == stateSpriteIndex;
            sprinkleStateSprites[i].enabled = i == stateSpriteIndex;
            sprinkleStateSprites[i].color = sprinklesColor;
        }

        UIPanel.Find(transform).Refresh();
    }


}
