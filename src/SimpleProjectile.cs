/*
 * Moves along _direction in local space at a speed drawn at start, requesting its own destruction
 * after _lifeTime each frame.
 */
using UnityEngine;

public class SimpleProjectile : MonoBehaviour {

	private float _moveSpeed;
	public float _minSpeed;
	public float _maxSpeed;
	public float _lifeTime;

	public Vector3 _direction;
	
	void Start () {
		_moveSpeed = UnityEngine.Random.Range(_minSpeed,_maxSpeed);
	}
	
	void Update () {
		transform.Translate(_direction * _moveSpeed * Time.deltaTime);
		Destroy(this.gameObject, _lifeTime);


	}
}
