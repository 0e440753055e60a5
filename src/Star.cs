/*
 * Any trigger entry counts toward the total and GameManager's next extra life, then removes the
 * star.
 */
using UnityEngine;

public class Star : MonoBehaviour {
	GameManager _gameManager;

	void Start () {
		_gameManager = FindObjectOfType<GameManager>();	
	}
	
	void Update () {
		
	}

	void OnTriggerEnter(){
		_gameManager._stars++;
		_gameManager._caughtStars++;
		Destroy(this.gameObject);
	}
}
