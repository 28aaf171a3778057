/*
 * Holds the snowman atlas and sticker prefab references as Inspector fields.
 */
using UnityEngine;

public class SnowmanStickerSpawner : MonoBehaviour
{
    public UIAtlas snowmanAtlas;
    public GameObject stickerPrefab;

    #region UnityMessages
    void Start()
    {

    }

    void Update()
    {
    }
    #endregion
}
