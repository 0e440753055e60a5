/*
 * Holding Space lifts the parent Rigidbody, and the model is turned to face its velocity plus a
 * fixed rightward push.
 */
using UnityEngine;

public class CharacterMove : MonoBehaviour {

	public float _jumpForce;
	public Rigidbody _myRigidBody;

	public Transform _model;
	
	// Use this for initialization
	void Start () {
		_myRigidBody = GetComponentInParent<Rigidbody>();
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKey(KeyCode.Space))
		{
			EnableGravity();
		}
		_model.transform.rotation = Quaternion.LookRotation(_myRigidBody.velocity + Vector3.right*30, Vector3.up);
	}

	public void EnableGravity(){
		_myRigidBody.useGravity = true;
		// Scaling by deltaTime keeps the lift per second steady at any frame rate.
		_myRigidBody.AddForce(Vector3.up*_jumpForce * Time.deltaTime,ForceMode.Impulse);
	}

	public void DisableKinematic(){
		_myRigidBody.isKinematic = false;
	}
}
