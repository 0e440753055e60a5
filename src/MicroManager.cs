/*
 * Records the microphone into AS.clip without looping and plays it on stop. While _getData is set,
 * GetData downsamples the clip every frame into _mySamples, and the GenerateLevel coroutine turns
 * those values into a row of cubes, one batch per frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MicroManager : MonoBehaviour {

	public string[] MicroDevices;
	public AudioSource AS;
	public AudioClip AC;
	public int _recordTime;
	public bool _getData;

	public int _numbreOfSamples;
	public int _totalNumberOfSamples;
	
	public int _scaleRatio;
	
	public float[] _mySamples;
	public int _samplesPerFrame;

	public Transform _levelCubeParent;
	public GameObject _levelCube;
	public int _levelCubePowerLoad;

	private float[] _samples;

	void Start () {
		GetMicroList();
		//5sec = 44100/sec * 5 (number sec)
		_totalNumberOfSamples = _numbreOfSamples * _recordTime;
	}
	
	void Update () {
		if(_getData)
		{
			GetData();
		}
	}


	public void GetMicroList(){
		MicroDevices = Microphone.devices;
	}

	public void StartMicroRecord(){
		AS.clip = null;
		AS.clip = Microphone.Start(MicroDevices.Length > 0 ? MicroDevices[0] : null, false,_recordTime,_numbreOfSamples);
	}

	public void StopMicroRecording(){
		Microphone.End(MicroDevices.Length > 0 ? MicroDevices[0] : null);
		// The two ints are added before logging, so one sum is printed.
		Debug.Log(AS.timeSamples + AS.clip.samples);
		AS.Play();
	}

	public void LevelGenerator(){
		StartCoroutine("GenerateLevel");
	}
	

	public void GetData(){
		// Both buffers are reallocated on every call.
		_samples = new float[_totalNumberOfSamples];
		_mySamples = new float[_samplesPerFrame];

		AS.clip.GetData(_samples,0);
		
		int y = 0;

		// The stride is total/_samplesPerFrame, e.g. 220500/400 = 551, which visits 401 indices;
		// the y check drops the extra one.
		for(int i=0;i<_totalNumberOfSamples;i+=_totalNumberOfSamples/_samplesPerFrame){

			Debug.Log(i);
			if(y<_mySamples.Length) _mySamples[y] = _samples[i] * _scaleRatio;
			y++;
		}
	}

	public IEnumerator GenerateLevel(){
		int lasti = 0;
		for(int i=0;i<_mySamples.Length;i++){
			// Instantiates _levelCubePowerLoad cubes, then yields a frame and comes back to the
			// boundary index.
			if(i < lasti + _levelCubePowerLoad)
			{
				// Each cube sits at x = its index with height |sample|. With a load of 50, frame
				// one places 0 to 49; at 50 it waits, and i-- retries index 50 on the next frame.
				var go = Instantiate(_levelCube,new Vector3(i ,0,0),Quaternion.identity);
				go.transform.localScale = new Vector3(1,Mathf.Abs(_mySamples[i]),1);

				go.transform.SetParent(_levelCubeParent,true);
			}
			else{
				lasti = i;
				yield return new WaitForEndOfFrame();
				i--;
			}

		}

	}

	public void CleanLevel(){
		for(int i=_levelCubeParent.childCount-1;i>-1;i--)
		{
			Destroy(_levelCubeParent.GetChild(i).gameObject);
		}
	}
}
