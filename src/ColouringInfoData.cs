/*
 * Attaches a single ColouringManager.ColouringInfo value to its GameObject.
 */
using UnityEngine;

public class ColouringInfoData : MonoBehaviour
{
    public ColouringManager.ColouringInfo data;
}
