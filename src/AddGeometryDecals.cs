using UnityEngine;

public class AddGeometryDecals : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

        Debug.Log( "Checking to add geo decals" );

        GeometryStickerManager[] managers = NGUITools.FindActive<GeometryStickerManager>();
        // Only the first active manager is used. With none, no stickers are restored.
        if (managers.Length > 0)
        {
            Debug.Log( "Found geo sticker manager" );
            managers[0].DeserializeStickers( this.transform );
        }


        //Remove colliders as some decals may need colliders in MM get around 3D UI for some ecards e.g dog face
        foreach( GeometrySticker sticker in GetComponentsInChildren<GeometrySticker>( true ) )
        {
            // Destroy runs at the end of the frame, so the colliders still exist for the rest of
            // Start.
            Destroy( sticker.GetComponent<Collider>() );
        }

        MeshCollider[] meshColliders = GetComponentsInChildren<MeshCollider>( true );

        foreach( MeshCollider meshCollider in meshColliders )
        {
            Destroy( meshCollider );
        }
    }

    void OnDestroy()
    {
        foreach( GeometrySticker sticker in GetComponentsInChildren<GeometrySticker>( true ) )
        {
            // Sticker objects are destroyed together with this object.
            Destroy( sticker.gameObject );
        }
    }
}
