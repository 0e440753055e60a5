/*
 * Spawns random prefabs at intervals of _spawnMin to _spawnMax seconds, offset up to
 * ±_yOffsetValue in y and 0 to _zOffsetValue in z. Each spawn is handed its speed range and
 * lifetime.
 */
using UnityEngine;

public class SimpleGenerator : MonoBehaviour {

	public GameObject[] _generates;

	public float _currentTime;
	public float _spawnTime;
	public float t;
	public float _spawnMin;
	public float _spawnMax;
	private float _yOffset;
	public float _yOffsetValue;
	private float _zOffset;
	public float _zOffsetValue;
	
	private float _generatedMoveSpeed;
	public float _generatedMinSpeed;
	public float _generatedMaxSpeed;
	public float _lifeTime;

	void Start () {
		// This first spawn time is absolute, so it counts from game start.
		_spawnTime = UnityEngine.Random.Range(_spawnMin,_spawnMax);
	}
	
	void Update () 
	{
		t = Time.time;
		if(Time.time > _spawnTime)
		{
			_spawnTime = UnityEngine.Random.Range(_spawnMin,_spawnMax) + Time.time;
			// The int overload excludes the maximum, so indices run 0 to Length-1.
			int posGenerate = UnityEngine.Random.Range(0,_generates.Length);
			Debug.Log(posGenerate);
			_yOffset = UnityEngine.Random.Range(-_yOffsetValue,_yOffsetValue);
			_zOffset = UnityEngine.Random.Range(0f,_zOffsetValue);
			GameObject go = Instantiate(_generates[posGenerate],new Vector3(transform.position.x, transform.position.y + _yOffset, transform.position.z + _zOffset),Quaternion.identity);
			// The new object's Start runs later, so it draws its speed from the range set here.
			SimpleProjectile sp = go.GetComponent<SimpleProjectile>();
			sp._minSpeed = _generatedMinSpeed;
			sp._maxSpeed = _generatedMaxSpeed;
			sp._lifeTime = _lifeTime;
		}
	}
}
