/*
 * Plays the movie at path full screen with hidden controls on every enable of this instance except
 * the first.
 */
using UnityEngine;

public class PlayMovieOnScan : MonoBehaviour
{
	public string path;

	bool isInit = true;

    void OnEnable()
	{
		//ignore the initial trigger
		if(isInit)
		{
			isInit = false;
		}
		else
		{
            Handheld.PlayFullScreenMovie(path, Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFit);
        }
    }
}
