/*
 * Shows a random three-digit code as localized words and checks keypad input against it. A correct
 * entry either reopens parentScreen or sends OnClick to the store link, and then hides the gate. A
 * third wrong full entry hides it, while earlier misses generate a new code and shake the panel.
 * Unlike AgeGateManager, it does not reseed the random generator when enabled.
 */
using UnityEngine;

public class AgeGateSofia : MonoBehaviour {

    public UILabel textEnteredLabel;
    public UILabel targetAsWords; 
    public GameObject parentScreen; 
    public StoreKitSheetOnClick appStoreLink; 
    public string targetString;
    private int attempts;

    private string[] names = new string[10] { "ZERO", "ONE", "TWO", "THREE", "FOUR", "FIVE", "SIX", "SEVEN", "EIGHT", "NINE" };

    void OnEnable()
    {
        attempts = 0;
        NewSequence();
    }

    void NewSequence()
    {
        targetString = string.Empty;
        textEnteredLabel.text = string.Empty;

        string[] targetNames = new string[3];
        for (var i = 0; i < 3; i++)
        {
            int index = UnityEngine.Random.Range(0, 10);
            // The key is built as "ID_" plus the digit name, so index 3 looks up "ID_THREE".
            // Indices 3, 0 and 9 give a targetString of "309".
            targetNames[i] = Localization.Get("ID_" + names[index]);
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

    void OnNumberPressed(GameObject g)
    {
        string add = g.GetComponentInChildren<UILabel>().text;
        textEnteredLabel.text = textEnteredLabel.text + add;

        Debug.Log( "Target is: " + targetString + " Entered: " + textEnteredLabel.text );

        if (textEnteredLabel.text.Equals(targetString))
        {
            // With no store link assigned, a correct entry returns to parentScreen. Otherwise the
            // link's OnClick runs through SendMessage, which does not fail when no receiver
            // exists.
            if (appStoreLink == null )
            {
                Debug.Log("correct text entered");
                parentScreen.SetActive(true);
                gameObject.SetActive(false);
            }
            else
            {
                appStoreLink.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                gameObject.SetActive(false);
            }
        }
        else if(textEnteredLabel.text.Length == 3)
        {
            attempts++;

            textEnteredLabel.text = string.Empty;
            // attempts is reset on every OnEnable, so the limit of three wrong entries applies to
            // each opening of the gate.
            if (attempts > 2)
            {
                gameObject.SetActive(false);
            }
            else
            {
                NewSequence();
                Go.to(UIPanel.Find(transform).transform, 0.5f, new TweenConfig().shake(new Vector3(0.1f, 0.1f, 0), ShakeType.LocalOffset));
            }
        }
    }
}
