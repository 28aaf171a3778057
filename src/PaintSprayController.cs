/*
 * Sets the particle emission rate each frame from the parent Animator's PaintSpray float.
 */
using UnityEngine;

/// <summary>
/// just a script to check transform moving direction strength, for particle emittor.
/// </summary>
public class PaintSprayController : MonoBehaviour
{
    private Animator anim;
    private ParticleSystem spray;
    void Start()
    {
        anim = GetComponentInParent<Animator>();
        spray = this.GetComponent<ParticleSystem>();
    }

    void Update()
    {
        string animName = "PaintSpray";
        float animTime = anim.GetFloat(animName);
        // The value is clamped to 0 to 1 and scaled by 100, so 0.5 gives a constant 50 particles
        // per second.
        animTime = Mathf.Clamp01(animTime);

        ParticleSystem.MinMaxCurve minMaxCurve;
        minMaxCurve = new ParticleSystem.MinMaxCurve();
        minMaxCurve.constantMax = animTime* 100;
        minMaxCurve.mode = ParticleSystemCurveMode.Constant;

        Debug.Log(minMaxCurve.constantMax);

        var em = spray.emission;
        em.rate = minMaxCurve;

    }
}
