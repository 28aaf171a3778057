/*
 * Makes a horizontally scrolling tool panel seem endless. On enable, it resets the scroll view,
 * records the panel's start position, shows seasonal and soap tools, and re-lays out the table. On
 * the next Update, it measures the tools' width. It then clones the tools group once on each side,
 * one width away, and links each cloned brush button to its real counterpart. Each Update, the
 * panel is shifted back by one width whenever it drifts more than one width from the start.
 * Disabling destroys the clones.
 */
using UnityEngine;

public class EndlessScroll : MonoBehaviour {

    public GameObject toolsGroup;

    public UIPanel parentPanel;

    private Vector3 initialPanelPos;
    
    private Bounds toolBounds;

    public GameObject[] christmasTools;
    public GameObject[] halloweenTools;
    public GameObject soapTool;

    public FingerPainting fingerPainting;

    private Vector3 initialParentLocalPos;

    // Child Manipulation.
    GameObject leftChild;
    GameObject rightChild;

    // True after enabling; the extra (proxy) tool copies are built on the next Update,
    // once all the real tools have been initialized, then this is set to false.
    private bool isInit = true;

	void OnEnable() {
        initialParentLocalPos = parentPanel.transform.localPosition;
        isInit = true;

        // Clones are not built here; isInit defers them to the next Update.
        ConstructEndlessTools();
	}

    /// <summary>
    /// Removing the clones here means the next enable rebuilds exactly one pair rather than adding
    /// more.
    /// </summary>
    void OnDisable() {
        if ( leftChild ) {
            Destroy( leftChild );
            leftChild = null;
        }
        if ( rightChild ) {
            Destroy( rightChild );
            rightChild = null;
        }
    }

    void ConstructEndlessTools() {
        // Reset to make sure the leftmost tool begins on the left - otherwise the tools are too wide (prevents scrolling).
        parentPanel.GetComponent<UIScrollView>().ResetPosition();
        // Taken after ResetPosition, so the wrap thresholds in Update are measured from the reset
        // position.
        initialPanelPos = parentPanel.transform.localPosition;

        foreach( GameObject christmas in christmasTools ) {
            christmas.SetActive( MMCHUpdateManager.IsWinter() );
        }
        foreach (GameObject halloween in halloweenTools) {
            halloween.SetActive( MMCHUpdateManager.IsHalloween() );
        }
        if ( PlayerPrefs.GetInt( "SoapEnabled", 0 ) == 1  && soapTool ) {
            soapTool.SetActive( true );
        }
        // Repositioning after toggling tools means the width measured on the next Update counts
        // only the tools now shown.
        GetComponentInChildren<UITable>().Reposition();
    }

    void ConstructExtraTools() {
        // Get size.
        toolBounds = NGUIMath.CalculateRelativeWidgetBounds( transform, false );

        Debug.Log( "Tool bounds are " + toolBounds );

        // Construct child.
        leftChild = NGUITools.AddChild( gameObject, toolsGroup );
        rightChild = NGUITools.AddChild( gameObject, toolsGroup );

        leftChild.transform.localPosition = toolsGroup.transform.localPosition;
        rightChild.transform.localPosition = toolsGroup.transform.localPosition;

        leftChild.name = "_" + leftChild.name + " Left";
        rightChild.name = rightChild.name + " Right";

        // A shift of one full width places each clone directly beside the original, so the strip
        // repeats seamlessly.
        Vector3 displacement = new Vector3( toolBounds.size.x, 0, 0 );

        leftChild.transform.localPosition -= displacement;
        rightChild.transform.localPosition += displacement;

        // Each cloned button keeps its original's name, so Find locates the real button among
        // toolsGroup's children and the clone can act as its proxy.
        foreach( var button in leftChild.GetComponentsInChildren<ButtonSetBrushSize>() ) {
            Transform realButtonTransform = toolsGroup.transform.Find( button.name );
            ButtonSetBrushSize realButton = realButtonTransform.GetComponent<ButtonSetBrushSize>();
            
            button.SetIsProxyFor( realButton );
        }
        foreach ( var button in rightChild.GetComponentsInChildren<ButtonSetBrushSize>() ) {
            Transform realButtonTransform = toolsGroup.transform.Find( button.name );
            ButtonSetBrushSize realButton = realButtonTransform.GetComponent<ButtonSetBrushSize>();

            button.SetIsProxyFor( realButton );
        }
    }

    void Update() {
        // HACK - Fix for not being able to reliably initialize children during Start().
        // Initialize the remaining, now that all proxies have been initialized.
        if ( isInit ) {
            ConstructExtraTools();
            isInit = false;
        }

        // Pop panel around!
        if ( parentPanel.transform.localPosition.x < initialPanelPos.x - toolBounds.size.x ) {
            parentPanel.transform.localPosition += new Vector3( toolBounds.size.x, 0, 0 );
            
            Vector4 newRange = parentPanel.clipRange;
            newRange.x -= toolBounds.size.x;
            parentPanel.clipRange = newRange;
        } else if (parentPanel.transform.localPosition.x > initialPanelPos.x + toolBounds.size.x) {
            parentPanel.transform.localPosition -= new Vector3( toolBounds.size.x, 0, 0 );

            Vector4 newRange = parentPanel.clipRange;
            newRange.x += toolBounds.size.x;
            parentPanel.clipRange = newRange;
        }
    }
}
