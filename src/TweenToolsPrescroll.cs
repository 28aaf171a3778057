using UnityEngine;
using System.Collections;

public class TweenToolsPrescroll : MonoBehaviour {
    bool isInitialUpdate = true;
    public float halfScrollTime = 1.0f;
    public float delay = 0.5f;
    public float scrollDist = 400;

	void OnEnable () {
        isInitialUpdate = true;
        StartCoroutine("IntroScroll");
	}

	IEnumerator IntroScroll () {
        yield return new WaitForSeconds(delay);
        UIScrollView scrollPanel = transform.parent.gameObject.GetComponent<UIScrollView>();
        float scrollAmount = 0;
        // Scrolls scrollDist left and then back, each leg taking about one second; each frame moves
        // by its time, so the panel ends where it began whatever the frame rate.
        while (scrollAmount < scrollDist)
        {
            float step = Mathf.Min(Time.deltaTime * scrollDist, scrollDist - scrollAmount);
            scrollAmount += step;
            scrollPanel.MoveRelative(new Vector3(-step, 0, 0));
    
            yield return new WaitForEndOfFrame();
        }
        while (scrollAmount > 0)
        {
            float step = Mathf.Min(Time.deltaTime * scrollDist, scrollAmount);
            scrollAmount -= step;
            scrollPanel.MoveRelative(new Vector3(step, 0, 0));

            yield return new WaitForEndOfFrame();
        }
	}
}
