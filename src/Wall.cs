/*
 * A collision costs one life only when GameManager's hit flag is clear; the flag then stays set
 * for 0.5 s.
 */
using UnityEngine;

public class Wall : MonoBehaviour {
	GameManager _gameManager;
	bool isTouched;

	void Start () {
		_gameManager = FindObjectOfType<GameManager>();	
	}
	
	void Update () {
		
	}

	void OnCollisionEnter()
	{
		if(!_gameManager._isTouched)
		{
			_gameManager._isTouched = true;
			_gameManager._touchedTime = Time.time;
			_gameManager._lifePoints--;
		}
	}

}
