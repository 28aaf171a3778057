/*
 * Every frame, shows the grandparent object's name in the first child Text.
 */
using UnityEngine;
using UnityEngine.UI;
public class TestARPrefab : MonoBehaviour {

    public TestARPrefab()
    {

    }
    void Update()
    {
        GetComponentInChildren<Text>().text = transform.parent.parent.gameObject.name;

    }
}
