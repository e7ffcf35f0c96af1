/*
 * Lets a caller replace the text of the assigned TextMeshPro component.
 */
using UnityEngine;
using TMPro;

public class InfiniteScrollItemExample : MonoBehaviour {
	public TextMeshPro text ;

	public void SetText(string _text){
		text.text = _text ;
	}

}
