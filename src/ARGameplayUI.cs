/*
 * Singleton controller for the AR gameplay screen. Awake publishes the instance, StartPuzzle swaps
 * the home and exit buttons, PuzzleComplete shows the completion overlay after 1.5 seconds, and
 * ShowError reveals an error message.
 */
using UnityEngine;
using System.Collections;

public class ARGameplayUI : MonoBehaviour
{

    public static ARGameplayUI Instance;

    public GameObject ExpectedTexture;

    public GameObject ET_Holder;
    public GameObject homeButton;
    public GameObject puzzleExitButton;

    public GameObject puzzleCompleteOverlay;
    public GameObject initErrorOverlay;
    public UILabel errorLabel;

    public GameObject helpMenu;

    // Use this for initialization
    void Awake()
    {
        ARGameplayUI.Instance = this;
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    public void StartPuzzle( bool isActive )
    {
        // The two buttons are kept in opposite states: true shows only the exit button, and false
        // shows only the home button.
        homeButton.SetActive( isActive == false );
        puzzleExitButton.SetActive( isActive == true );
    }

    public void PuzzleComplete()
    {
        StartCoroutine( "ShowOverlay" );
    }

    private IEnumerator ShowOverlay()
    {
        yield return new WaitForSeconds( 1.5f );

        puzzleCompleteOverlay.SetActive( true );
    }

    public void ShowError( string errorMessage )
    {
        // The object is activated first because an overlay under an inactive parent would stay
        // hidden.
        this.gameObject.SetActive( true );
        initErrorOverlay.SetActive( true );
        errorLabel.text = errorMessage;
    }
}
