/*
 * On each enable, sets the scroll bar to 1 and waits delay seconds. It then lowers the value each
 * frame by elapsed time times ScrollSpeed, stopping once the value is at or below 0. At
 * ScrollSpeed 1, the sweep takes about one second.
 */
using UnityEngine;
using System.Collections;

public class TweenToolsPrescroll_Custom : MonoBehaviour {
    bool isInitialUpdate = true;
    public float ScrollSpeed = 1.0f;
    public float delay = 0.5f;

	void OnEnable() {
        isInitialUpdate = true;
        StartCoroutine("IntroScroll");
	}

	IEnumerator IntroScroll () {
        UIScrollBar bar = GetComponent<UIScrollBar>();
        float scrollAmount = 1f;
        bar.value = scrollAmount;
        yield return new WaitForSeconds(delay);
        while (scrollAmount > 0.0f)
        {
            scrollAmount -= Time.deltaTime * ScrollSpeed;
            bar.value = scrollAmount;           
            yield return new WaitForEndOfFrame();
        }
	}
}
