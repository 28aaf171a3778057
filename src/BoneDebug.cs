/*
 * Each Update, also in edit mode, walks the transforms below this object depth-first. For every
 * bone it draws a white segment over the middle 80% of the parent-to-child span, plus red, green
 * and blue ticks at the child.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BoneDebug : MonoBehaviour {
	
	void drawbone (Transform t) {
		
        foreach (Transform child in t) {

            float scale = 0.05f;
            
            Vector3 axeX = new Vector3( scale, 0.0f, 0.0f);
            Vector3 axeY = new Vector3( 0.0f, scale, 0.0f);
            Vector3 axeZ = new Vector3( 0.0f, 0.0f, scale);
            
            
            // Rotating the 0.05-unit ticks by the child's world rotation makes them show the
            // child's local X, Y and Z axes.
            axeX = child.rotation * axeX;
            axeY = child.rotation * axeY;
            axeZ = child.rotation * axeZ;
            
            
            // draw the bone between parent and child as white
            Debug.DrawLine( t.position * 0.1f + child.position * 0.9f, t.position * 0.9f+child.position * 0.1f, Color.white );
            
            Debug.DrawLine( child.position, child.position + axeX, Color.red );
            Debug.DrawLine( child.position, child.position + axeY, Color.green );
            Debug.DrawLine( child.position, child.position + axeZ, Color.blue );
            
            
            drawbone (child);
        }
		
	}
	
	void Update () {
		
		// Call debug on the skeleton root node
		drawbone( transform );
        
	}
}
