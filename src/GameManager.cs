/*
 * Runs a round. StartGame waits a frame, starts recording and releases the player 1.5 s later.
 * Update turns caught stars into lives, and FixedUpdate refreshes the score text and ends the
 * round at zero lives.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {

	public RectTransform _scorePanel;
	public int _stars;
	public int _caughtStars;
	public int _starsToLife;
	public int _maxLife;
	public int _lifePoints = 3;

	public Rigidbody _playerRB;
	public float _explosionForce;

	public Fade _fade;
	public GenerateLevel _generateLevel;
	public CharacterMove _characterMove;

	public float _touchedTime;
	public bool _isTouched;
	

	void Start () {
		_fade = FindObjectOfType<Fade>();
		_generateLevel = FindObjectOfType<GenerateLevel>();
		_characterMove = FindObjectOfType<CharacterMove>();
		StartCoroutine("StartGame");
	}
	
	void Update () 
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			_lifePoints = 0;
		}
		// The flag stays set for 0.5 s after a wall hit, so Wall costs at most one life in that
		// window.
		if(_isTouched && Time.time-_touchedTime>0.5f)
		{
			_isTouched = false;
		}
		// With _starsToLife 5, the fifth caught star adds a life and resets the count; the check
		// below caps lives at _maxLife.
		if(_caughtStars>=_starsToLife)
		{
			_lifePoints++;
			_caughtStars = 0;
		}
		if(_lifePoints > _maxLife)
		{
			_lifePoints = _maxLife;
		}
	}

	void LateStart(){
		_generateLevel.StartMicroRecord();
		_characterMove.EnableGravity();
	}

	void FixedUpdate ()
	{
		Text txt = _scorePanel.GetComponentInChildren<Text>();
		txt.text = "LIFE POINTS: " + _lifePoints + " | STARS: " + _stars;

		if(_lifePoints <= 0)
		{
			EndGame();

		}
	}

	public IEnumerator StartGame(){
		// Waiting for the end of the frame lets every Start run first, so GenerateLevel has built
		// its arrays.
		yield return new WaitForEndOfFrame();
		_generateLevel.StartMicroRecord();
		yield return new WaitForSeconds(1.5f);
		_characterMove.DisableKinematic();
		_characterMove.EnableGravity();
	}

	public void EndGame(){
		// While the player exists this repeats each fixed step; after Destroy removes it, only the
		// fade is polled until full alpha loads scene 0.
		if(_playerRB != null)
		{
			_playerRB.constraints = RigidbodyConstraints.None;
			_playerRB.constraints = RigidbodyConstraints.FreezePositionZ;
			Camera cam = Camera.main;
			cam.transform.parent = null;
			_playerRB.AddForce(Vector3.left*_explosionForce,ForceMode.Force);
			Destroy(_playerRB.gameObject,1);
			_fade.FadeIn();
		}
		if(_fade._fadeImage.canvasRenderer.GetColor().a >= 1)
			SceneManager.LoadScene(0);
	}


}
