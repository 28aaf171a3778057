/*
 * On click, sets target active or inactive according to state.
 */
using UnityEngine;

public class UIButtonActivateNew : MonoBehaviour {

    public GameObject target;
    public bool state = true;
    
    void OnClick()
    {
        target.SetActive(state);
    }
}
