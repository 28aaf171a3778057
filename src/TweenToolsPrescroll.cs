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
        // Scrolls left and then back, each leg taking about one second whatever scrollDist is;
        // each frame moves a fixed 10 units, so the distance covered depends on frame rate.
        while (scrollAmount < scrollDist)
        {
            scrollAmount += Time.deltaTime * scrollDist;
            scrollPanel.MoveRelative(new Vector3(-10, 0, 0));
    
            yield return new WaitForEndOfFrame();
        }
        while (scrollAmount > 0)
        {
            scrollAmount -= Time.deltaTime * scrollDist;
            scrollPanel.MoveRelative(new Vector3(10, 0, 0));

            yield return new WaitForEndOfFrame();
        }
	}
}
