using UnityEngine;
using System.Linq;
public class TextureFlipBook : MonoBehaviour
{

    public Texture2D[] textures;
    private int frameIndex;

    // Use this for initialization
    void Start()
    {
        // Sorts the frames by name so the play order follows naming instead of Inspector order.
        textures = textures.OrderBy(si => si.name).ToArray();
    }

    // Update is called once per frame
    void Update()
    {
        // Plays 15 frames per second on real time and wraps; for example at 2.4 s with 10
        // textures, floor(36) % 10 = frame 6.
        frameIndex = (Mathf.FloorToInt(Time.realtimeSinceStartup * 15.0f) % textures.Length);
        GetComponent<Renderer>().material.mainTexture = textures[frameIndex];

    }
}
