/*
 * Each frame the object moves toward the height of CharacterMove's parent at _moveSpeed per
 * second, keeping its own x and z. It stops following once that parent is destroyed.
 */
using UnityEngine;

public class MoveTowards : MonoBehaviour {

	public float _moveSpeed;
	public Transform Character;

	public Vector3 _goTo;
	public Vector3 _goTo1;
	public Vector3 _goTo2;
	
	void Start () {
		Character = FindObjectOfType<CharacterMove>().transform.parent;
	}
	
	void Update () {

		if(transform.position == _goTo1){
			_goTo = _goTo2;
		}

		if(transform.position == _goTo2){
			_goTo = _goTo1;
		}

		if(Character != null)
			transform.position = Vector3.MoveTowards(transform.position,new Vector3(transform.position.x,Character.position.y,transform.position.z),_moveSpeed*Time.deltaTime);
	}
}
