/*
 * Number gate: a random three-digit code is shown as localized words, and keypad presses append
 * digits to the entered text. A match hides the active gameplay panel, reports age gate success to
 * the store, or triggers ToggleOnClick. A third wrong full entry hides the parent, while earlier
 * misses bring a new code and a shake.
 */
using UnityEngine;

public class AgeGateManager : MonoBehaviour {

    public UILabel textEnteredLabel;
    public UILabel targetAsWords;
    public string context;
    public string targetString;
    private int attempts;
    public bool isPurchaseGate = true;

    private string[] names = new string[ 10 ] { "ID_CNP_ZERO", "ID_CNP_ONE", "ID_CNP_TWO", "ID_CNP_THREE", "ID_CNP_FOUR", "ID_CNP_FIVE", "ID_CNP_SIX", "ID_CNP_SEVEN", "ID_CNP_EIGHT", "ID_CNP_NINE" };

    void OnEnable()
    {
        attempts = 0;
        // The seed is the time since level load in hundredths of a second; for example, 12.34
        // seconds gives a seed of 1234.
        UnityEngine.Random.seed = (int)(Time.timeSinceLevelLoad * 100);
        NewSequence();
    }

    void NewSequence()
    {
        targetString = string.Empty;
        textEnteredLabel.text = string.Empty;

        string[] targetNames = new string[3];
        for( var i = 0; i < 3; i++ )
        {
            // The integer Range excludes 10, so each index is a digit from 0 to 9 that matches the
            // names array. For example, indices 4, 0 and 7 give a targetString of "407".
            int index = UnityEngine.Random.Range( 0, 10 );
            targetNames[i] = Localization.Get(names[index]);
            targetString += index.ToString();
        }

        string target = targetNames[0] + ", " + targetNames[1] + ", " + targetNames[2];
        targetAsWords.text = target;
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnNumberPressed( GameObject g )
    {
        // The pressed button's label text is appended as entered; the length check below expects
        // one character per press.
        string add = g.GetComponentInChildren<UILabel>().text;
        textEnteredLabel.text = textEnteredLabel.text + add;

        Debug.Log( "Target is: " + targetString + " Entered: " + textEnteredLabel.text );

            // An exact match is required. A wrong entry shorter than three characters simply waits
            // for more presses.
            if( textEnteredLabel.text.Equals( targetString ) )
            {
            Debug.Log("correct text entered");
            GameplayPanel[] gameplay = NGUITools.FindActive<GameplayPanel>();
            // When a gameplay panel is active, a correct code sets the tap pop-up context and
            // hides that panel instead of using the purchase path.
            if ( gameplay.Length > 0 ) {
                StoreIAPManager.Instance.SetStoreAccessContext( "Tap_Pop_Up" );
                gameplay[0].gameObject.SetActive( false );

            } else {
                if ( isPurchaseGate ) {
                    StoreIAPManager.Instance.SetStoreAccessContext( context );
                    StoreIAPManager.Instance.AgeGateSuccess();
                
                } else {
                    this.gameObject.GetComponent<ToggleOnClick>().OnClick();
                }
                
            }
            
        }
        else if( textEnteredLabel.text.Length == 3 )
        {
            attempts++;

            textEnteredLabel.text = string.Empty;
            // attempts counts wrong full entries since the last OnEnable, so the third miss (3 >
            // 2) closes the gate.
            if( attempts > 2 )
            {
                transform.parent.gameObject.SetActive( false );
            }
            else
            {
                NewSequence();
                // Shakes the enclosing panel by 0.1 units on x and y over 0.5 seconds after a
                // miss.
                Go.to( UIPanel.Find( transform ).transform, 0.5f, new TweenConfig().shake( new Vector3( 0.1f, 0.1f, 0 ), ShakeType.LocalOffset ) );
            }
        }
    }
}
