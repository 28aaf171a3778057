/*
 * Declares a private LoopEnd method that does nothing when called.
 */
using UnityEngine;

public class IgnoreLoopEnd : MonoBehaviour
{

    private void LoopEnd()
    {
    }

}
