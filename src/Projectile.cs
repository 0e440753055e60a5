using UnityEngine;

public class Projectile : MonoBehaviour {

	public float _moveSpeed;
	private static float _lifeTime;
	public Vector3 _direction;
	public bool _useMyLifeTime;
	public float _myLifeTime;

	public bool _useMe = true;

	void Start () {
	}

	/// <summary>
	/// Backing field is static, so every Projectile without _useMyLifeTime shares one lifetime; the
	/// setter is ignored on instances with _useMyLifeTime, which keep _myLifeTime.
	/// </summary>
	public float _publicLifeTime {
		get{return _lifeTime;}
		set{if(!_useMyLifeTime)
				_lifeTime = value;
		}
	}
	
	void Update () {
		if(_useMe)
		{
			transform.Translate(_direction * _moveSpeed * Time.deltaTime);
			// Called every frame; only the timing requested on the first call matters once it is
			// pending.
			Destroy(this.gameObject, _useMyLifeTime ? _myLifeTime : _lifeTime);
		}
		else{
			this.gameObject.SetActive(false);
		}
	}
}
