/*
 * Plays growth animations in stages. Each Grow call raises currentLevel and plays a clip at levels
 * 1 to 3; calls past 3 only raise the count. Start can hold the base clip at time zero.
 */
using UnityEngine;

public class FlowerGrowthAnimator : MonoBehaviour {

    public int currentLevel = 0;
    public bool startAtZeroScale = false;

    void Start() {
        if (startAtZeroScale) {
            GetComponent<Animation>().Play("Take 001");
            GetComponent<Animation>()["Take 001"].time = 0;
            // Speed zero holds the clip at its first frame until another clip is played.
            GetComponent<Animation>()["Take 001"].speed = 0;
        }
    }
    public void Grow()
    {
        currentLevel++;
        if (currentLevel == 1)
        {
            GetComponent<Animation>().Play("FlowerGrowA");
        }
        else if (currentLevel == 2)
        {
            GetComponent<Animation>().Play("FlowerGrowB");
        }
        else if (currentLevel == 3)
        {
            GetComponent<Animation>().Play("FlowerGrowC");
        }
    }

}
