/*
 * When a page thumbnail is clicked, this copies its sprite into the shared expected-texture widget
 * and resets every active tracking handler and frame tracker with a not-found status. It then asks
 * the first active SCR_TestLoader to switch data sets for the chosen book and page, and hides the
 * menu three levels up.
 */
using UnityEngine;
using static ColouringBook;

public class ARExplicitTargetSelected : MonoBehaviour
{
    public UISprite ExpectedTexture;
    public Book book;

    private void OnClick()
    {
        // GameObject.Find returns null when no object is named AR_Root, so the GetComponent call
        // would then throw.
        GameObject.Find( "AR_Root" ).GetComponent<PlayAudioFromList>().StartHelpTimer();
        Debug.Log( this.name );

        UISprite sprite = GetComponent<UISprite>();

        ExpectedTexture.gameObject.SetActive( true );
        // Both the atlas and the sprite name are copied, so the expected texture shows the same
        // image as the clicked thumbnail.
        ExpectedTexture.atlas = sprite.atlas;
        ExpectedTexture.spriteName = sprite.spriteName;

        //HACK : Quick hack  to refresh the Trackables
        ImageTargetTrackableEventHandler[] handlers = NGUITools.FindActive<ImageTargetTrackableEventHandler>();
        foreach( ImageTargetTrackableEventHandler handler in handlers )
        {
            // Both arguments are NOT_FOUND, which forces each active handler to rerun
            // its state change.
            handler.OnTrackableStateChanged( Vuforia.TrackableBehaviour.Status.NOT_FOUND, Vuforia.TrackableBehaviour.Status.NOT_FOUND );
        }

        TestFrameTracker[] frameTrackers = NGUITools.FindActive<TestFrameTracker>();
        foreach( TestFrameTracker frameTracker in frameTrackers )
        {
            frameTracker.OnTrackableStateChanged( Vuforia.TrackableBehaviour.Status.NOT_FOUND, Vuforia.TrackableBehaviour.Status.NOT_FOUND );
        }


        SCR_TestLoader.m_ToLoad.Clear();
        Debug.Log( book ); 
        System.Collections.Generic.List<string> datasets = new System.Collections.Generic.List<string>();
        datasets.Add( "SQ-Frames" );
        datasets.Add( "AlwaysLoadThese" );
        // Index 0 requires at least one active SCR_TestLoader. The clicked sprite's name is passed
        // as the page to load, together with the two fixed data set names.
        NGUITools.FindActive<SCR_TestLoader>()[0].SwitchDataSets( datasets, book, sprite.spriteName );

        //Tidy up the UI
        transform.parent.transform.parent.transform.parent.gameObject.SetActive( false );
    }
}
