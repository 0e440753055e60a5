/*
 * Any trigger entry costs one life and removes the obstacle, whatever entered it.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour {

	GameManager _gameManager;

	void Start () {
		_gameManager = FindObjectOfType<GameManager>();	
	}
	
	void Update () {
		
	}

	void OnTriggerEnter(){
		Debug.Log("OBSTACLE !!!!!");
		_gameManager._lifePoints--;
		Destroy(this.gameObject);
	}
}
