/*
 * Reorders the BookSelection children of a UIGrid by purchase status and repositions the grid,
 * sorting on start, on each later enable, and when either sort method is called.
 */
using UnityEngine;

public class BookStoreSorting : MonoBehaviour {

	BookSelection[] books;

	bool firstTime = true;

	bool sortPurchasedFirst = true;

	public void SortPurchasedFirst () {
		sortPurchasedFirst = true;
		SortBooks();
	}

	public void SortLockedFirst () {
		sortPurchasedFirst = false;
		SortBooks();
	}

	void OnEnable () {
		if(!firstTime){
			SortBooks();
		}
	}

	void Start () {
		books = gameObject.GetComponentsInChildren<BookSelection>();
		SortBooks();
		firstTime = false;
	}
	
	public void SortBooks () {

		books = gameObject.GetComponentsInChildren<BookSelection>(true);

		foreach(BookSelection book in books){

			string bookId = book.name.Trim(new char[] {'0', '1'});

			//look for the IAP results and move buys to the front, then free ones
			UpdateBasedOnIAP iap = book.GetComponent<UpdateBasedOnIAP>();

			if(iap != null){
				// With sortPurchasedFirst set, books whose CheckStatus is true go last and the
				// rest first; clearing the flag swaps the two. Books sent to the front end up in
				// reverse iteration order.
				if(iap.CheckStatus()){
					if(sortPurchasedFirst){
						book.gameObject.transform.SetAsLastSibling();
					}
					else{
						book.gameObject.transform.SetAsFirstSibling();
					}
				}
				else{
					if(sortPurchasedFirst){
						book.gameObject.transform.SetAsFirstSibling();
					}
					else{
						book.gameObject.transform.SetAsLastSibling();
					}
				}
			}

			else{
				// Books with no UpdateBasedOnIAP are placed as if CheckStatus had returned false.
				if(sortPurchasedFirst){
					book.gameObject.transform.SetAsFirstSibling();
				}
				else{
					book.gameObject.transform.SetAsLastSibling();
				}
			}
		}

		GetComponent<UIGrid>().Reposition();

	}
}
