using UnityEngine;

public class CreateAgeGateNumberButtons : MonoBehaviour 
{

	public GameObject numberButtonTemplate;
    string hexColour = "[d52418]";


    void Start() 
    {
        
        // Makes buttons labelled 0 to 9.
        for(int i = 0; i <10; i++)
        {
			GameObject button = NGUITools.AddChild(gameObject, numberButtonTemplate);
            button.GetComponentInChildren<UILabel>().text = i.ToString();
		}
		GetComponent<UIGrid>().Reposition();
	}

    // Update is called once per frame
    void Update()
    {

    }
}
