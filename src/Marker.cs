/*
 * Holds a marker id, a picture id and a size, all set per marker.
 */
using UnityEngine;
using static ColouringBook;
public class Marker : MonoBehaviour {

    public int MarkerId;
    public ColouringManager.PictureId pictureId;
    public float size = 1;
}
