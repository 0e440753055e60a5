/*
 * Lays a trail. While InstanciateLevel runs, it spawns a projectile 1.5 units left of this object
 * every n seconds. It bridges the previous point to that spawn with a cap whose child cylinder is
 * stretched along the gap.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Character : MonoBehaviour {
	
	public GameObject _projectile;
	public GameObject _caps;
	public int _maxCube;
	public int i = 0;
	public int frameStep;

	public float n;

	void Start () 
	{
		Prev = transform.position;
	}
	
	void Update () 
	{
		// n is frameStep counted in sixtieths of a second, e.g. frameStep 6 gives 0.1 s between
		// spawns.
		n = frameStep/60.0f;
	}

	public Vector3 Prev;
	public Vector3 Me;
	public Vector3 dir;
	public float Size;
	
	public IEnumerator InstanciateLevel()
	{
		int k = 0;
		// k is an int and never reaches infinity, so the loop runs until StopCoroutine ends it.
		while(k < Mathf.Infinity)
		{
			GameObject go = Instantiate(_projectile, new Vector3(transform.position.x-1.5f, transform.position.y, transform.position.z), Quaternion.identity);
			dir = go.transform.position - Prev;
			Size = dir.magnitude;
			Quaternion q = Quaternion.LookRotation(dir, Vector3.right);
			GameObject cap = Instantiate(_caps, Prev+dir/2, Quaternion.identity);
			Transform capCylinder = cap.transform.GetChild(0);
			capCylinder.localRotation = q;
			capCylinder.transform.localScale = new Vector3(capCylinder.transform.localScale.x, capCylinder.transform.localScale.y, dir.magnitude);
			
			i++;
			yield return new WaitForSeconds(n);
			// Prev is read after the wait, so the next cap starts where this projectile has moved
			// to, not where it spawned.
			Prev = go.transform.position;
			k++;
		}
	}
	
	void CreateBord()
	{
		
	}
}
