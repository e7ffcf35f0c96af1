/*
 * Tutorial character on CharacterScript whose Show and Hide switch the object and its shadow
 * together.
 */
using UnityEngine;
using System.Runtime.Remoting;

public class TutorialCharacter : CharacterScript {
	private float totalMove = 0;
	private float MOVE_OK_DISTANCE = 15f;

	void Update() {
	}

	public void Show() {
		this.gameObject.SetActive(true);
		this.shadow.gameObject.SetActive(true);
	}

	public void Hide() {
		this.gameObject.SetActive(false);
		this.shadow.gameObject.SetActive(false);
	}
}
