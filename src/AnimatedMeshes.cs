/*
 * Plays a flipbook of meshes. At start, the parent object of each MeshRenderer below _animatedMesh
 * is hidden. A coroutine then shows one parent at a time for _animationTime seconds, in the order
 * the renderers were found, and wraps around forever.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimatedMeshes : MonoBehaviour {

	public Transform _animatedMesh;
	public Transform[] _animationFrames;
	public float _animationTime;
	public int _currentAnimationFrame;

	public MeshRenderer[] _meshes;


	void Start () {
		_currentAnimationFrame = 0;
		HideAll();
	}

	// Update is called once per frame
	void Update () {
		
	}

	void HideAll(){
		_meshes = _animatedMesh.GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer mr in _meshes)
		{
			if(mr.transform != _animatedMesh.transform){
				mr.transform.parent.gameObject.SetActive(false);
			}
		}

		StartCoroutine("Animate",_meshes);
	}

	public IEnumerator Animate(MeshRenderer[] meshes){
		for(int i=0;i<=_meshes.Length;i++)
		{
			// With three meshes the shown indices run 0, 1, 2, then i reaches 3 and is reset to 0,
			// so the loop never ends and _currentAnimationFrame restarts at 0.
			if(i == _meshes.Length){
				_currentAnimationFrame = 0;
				i=0;
			}
			meshes[i].transform.parent.gameObject.SetActive(true);
			yield return new WaitForSeconds(_animationTime);
			meshes[i].transform.parent.gameObject.SetActive(false);
			_currentAnimationFrame++;
		}
	}
}
