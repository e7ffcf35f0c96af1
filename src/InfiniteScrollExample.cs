/*
 * Hands 20 and UpdateItem to the scroll manager; UpdateItem writes each shown index into that
 * item's text.
 */
using UnityEngine;

public class InfiniteScrollExample : MonoBehaviour {
	public InfiniteScrollManager infiniteScroll ;

	void Start(){
		infiniteScroll.SetScrollData ( 20, UpdateItem ) ;
	}

	void Update(){
	}

	public void UpdateItem(int _no, GameObject _item, bool _show)
	{
		// When _show is false, the item is left unchanged and only the index is logged.
		if ( _show )
		{
			Debug.Log ( "_no = " + _no ) ;
			_item.GetComponent<InfiniteScrollItemExample> ().SetText (_no.ToString());
		}
		else
		{
			Debug.Log ( "存在しないデータ : _no = " + _no ) ;
		}
	}
}
