/*
 * Builds the page picker for the current book. Enabling starts SetupPages, which clears the grid
 * and creates one template child per sprite name in bookPages[currentBook]. Each child gets an
 * ARExplicitTargetSelected carrying the expected texture and the book. Disabling destroys the
 * children, and the grid is repositioned both immediately and again 0.1 seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static ColouringBook;

public class ARHelperPage : MonoBehaviour
{

    /// <summary>
    /// Pairs a purchase item with the sprite names of its pages; entries in bookPages are read by
    /// their Book value as the index.
    /// </summary>
    [System.Serializable]
    public class BookPages
    {
        public StoreIAPManager.IAP iap;
        public string[] pageSprites;
    }


    public UISprite expectedTexture;
    public UIGrid pagesGrid;
    public string pageTemplatePath;

    public BookPages[] bookPages;
    public Book currentBook;

    void OnEnable()
    {
        StartCoroutine( "SetupPages" );
    }

    void OnDisable()
    {
        ClearPages();
    }

    void ClearPages()
    {
        foreach( Transform child in pagesGrid.transform )
        {
            Destroy( child.gameObject );
        }
    }

    private IEnumerator SetupPages()
    {

        ClearPages();
        pagesGrid.Reposition();

        Debug.Log( "Setting up Helper Pages for: " + currentBook );
        // Only the entry whose index equals currentBook is used. bookPages needs at least
        // currentBook + 1 entries, and a book value of BOOKCOUNT or more gets no pages.
        for( int i = 0; i < (int)Book.BOOKCOUNT; ++i )
        {
            if( i == (int)currentBook )
            {
                foreach( string pageName in bookPages[i].pageSprites )
                {
                    Debug.Log( pageName );
                    // The template prefab is loaded from Resources on every iteration and added as
                    // a child of the grid.
                    GameObject pageGO = NGUITools.AddChild( pagesGrid.gameObject, Resources.Load( pageTemplatePath ) as GameObject );
                    pageGO.GetComponent<UISprite>().spriteName = pageName;
                    pageGO.name = pageName;
                    // The handler added next receives the shared expected texture and the book, so
                    // its click can switch to this book's data sets.
                    pageGO.GetComponent<PageSelection>().isArScene = true;
                    pageGO.AddComponent<ARExplicitTargetSelected>();
                    pageGO.GetComponent<ARExplicitTargetSelected>().ExpectedTexture = expectedTexture;
                    pageGO.GetComponent<ARExplicitTargetSelected>().book = currentBook;
                    pageGO.SetActive( true );
                }
            }
        }

        // Destroy only takes effect at the end of the frame, so this later reposition runs after
        // the cleared children are actually gone.
        StartCoroutine( "RepositionGrid" );

        pagesGrid.repositionNow = true;

        return null;
    }

    private IEnumerator RepositionGrid()
    {
        yield return new WaitForSeconds( 0.1f );
        pagesGrid.Reposition();
    }

}
