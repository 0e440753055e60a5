/*
 * Builds the level from microphone sound. One cube per entry of _dataSamples is stacked
 * _levelOffset apart, and the microphone is recorded into AS.clip and played back. While playback
 * runs, each frame's output samples push the cubes up or down and each cube's Character lays its
 * trail. In loop mode playback starts with recording, otherwise when recording stops.
 */
using UnityEngine;

public class GenerateLevel : MonoBehaviour {

	public string[] MicroDevices;
	public AudioSource AS;
	public bool _recordLoop;
	public bool _clampAbs;
	public bool _ClampZero;
	public int _recordTime;
	public int _clipSamples;
	public int _totalNumberOfSamples;
	
	public GameObject _levelCubePrefab;
	public Transform _levelCubeParent;
	public int _amplitude;                //multiply the y values
	public float _cubeSpeed;              //speed of instantiated walls

	public bool _isGetData;
	public float[] _dataSamples;          //all data samples
	public GameObject[] _cubeSamples;     //cubes to fill the level
	public Character[] _characters;
	public Projectile _staticProjectilePrefab;
	public float _levelOffset;          //range between walls

	public bool _isReverse;
	public Vector3 _reverseParams;
	public Vector3 _notReverseParams;

	public GameObject[] gos;

	/// <summary>
	/// Carries the last offset from one cube to the next and across frames, so smoothing compares
	/// neighbours.
	/// </summary>
	private float exValueToAdd;
	public float valueToAdd;
	public float _treshold;

	public float[] stackValue;


	void Start () {
		//set microphone device
		GetMicroList();
		// _clipSamples is the recording frequency, so 44100 Hz for 5 s gives 220500.
		_totalNumberOfSamples = _clipSamples * _recordTime;
		//set level cubes
		_cubeSamples = new GameObject[_dataSamples.Length];
		// The inspector length of _dataSamples sets how many cubes, trails and debug cubes exist.
		_characters = new Character[_dataSamples.Length];

		//debug line to see value
		gos = new GameObject[_dataSamples.Length];
		stackValue = new float[_dataSamples.Length];

		//instantiate all cubes
		CreateInstances();
	}
	
	public void GetMicroList(){
		MicroDevices = Microphone.devices;
	}

	public void CreateInstances(){
		for(int i=0;i<_cubeSamples.Length;i++)
		{
			_cubeSamples[i] = Instantiate(_levelCubePrefab,new Vector3(0,i*_levelOffset,0) , Quaternion.identity);
			_cubeSamples[i].transform.SetParent(_levelCubeParent,true);

			_characters[i] = _cubeSamples[i].GetComponent<Character>();
		}

		for(int i=0; i < gos.Length; i++)
		{
			// These primitives mark each cube's target position, which GenerateWave sets directly.
			gos[i] = GameObject.CreatePrimitive(PrimitiveType.Cube);
			gos[i].transform.SetParent(_levelCubeParent);
		}
	}

	public void StartMicroRecord(){
		// Recording starts only when no clip exists, so later calls leave it running.
		if(AS.clip == null)
		{
			AS.clip = null;
			// Uses the first listed microphone, or the default (null) when none is listed.
			AS.clip = Microphone.Start(MicroDevices.Length > 0 ? MicroDevices[0] : null,_recordLoop,_recordTime,_clipSamples);
			if(_recordLoop){
				PlayAudioWheneRecordLoop();
			}
		}
	}

	void PlayAudioWheneRecordLoop(){
		// _recordTime is an int and pitch a float, so 5 s at pitch 2 gives 2.5 s; the setter
		// writes the static lifetime shared by Projectiles not using their own.
		_staticProjectilePrefab._publicLifeTime = _recordTime / AS.pitch;
		AS.Play();
		_isGetData = true;

		foreach(Character c in _characters){
			// Coroutines started by name can be stopped by that same name below and in Update.
			c.StartCoroutine("InstanciateLevel");
		}
	}

	public void StopMicroRecording(){
		foreach(Character c in _characters){
			c.StopCoroutine("InstanciateLevel");
		}
		Microphone.End(MicroDevices.Length > 0 ? MicroDevices[0] : null);
		// Without looping the clip plays only now; in loop mode it has played since recording
		// began and is stopped.
		if(!_recordLoop)
		{
			_staticProjectilePrefab._publicLifeTime = _recordTime / AS.pitch;
			AS.Play();
			_isGetData = true;

			foreach(Character c in _characters){
				c.StartCoroutine("InstanciateLevel");
			}
		}
		else{
			AS.Stop();
		}
	}

	public void ReverseMode(){
		_isReverse = !_isReverse;
	}
	
	void Update () {
		//update to geneate the wave
		if(_isGetData)
		{
			GetDatas(); //get all data sample
			GenerateWave();
		}
		// When playback ends, sampling stops and every trail is halted; before playback begins
		// this also runs each frame.
		if(!AS.isPlaying)
		{
			_isGetData = false;

			foreach(Character c in _characters){
				c.StopCoroutine("InstanciateLevel");
			}
		}

		#region Reverse Parameters
		// Each vector packs amplitude (x, truncated to int), cube speed (y) and spacing (z);
		// reapplying them every frame makes ReverseMode take effect at once.
		if(!_isReverse)
		{
			_amplitude = (int)_notReverseParams.x;
			_cubeSpeed = _notReverseParams.y;
			_levelOffset = _notReverseParams.z;
		}
		else{
			_amplitude = (int)_reverseParams.x;
			_cubeSpeed = _reverseParams.y;
			_levelOffset = _reverseParams.z;
		}
		#endregion

		// Lowers the column by half a spacing, e.g. spacing 4 puts the parent at y -2.
		_levelCubeParent.localPosition = new Vector3(0,_levelOffset/-2,0);
	}

	void GetDatas(){
		AS.GetOutputData(_dataSamples,0);
	}

	void GenerateWave(){
		for(int i=0; i<_cubeSamples.Length; i++)
		{
			Vector3 newPos = _cubeSamples[i].transform.localPosition;				

			// _ClampZero wins over _clampAbs: it keeps only positive samples, _clampAbs uses
			// magnitudes, and otherwise raw samples are used. Cube 0 moves opposite to the others,
			// and reverse mode swaps both signs.
			if(_ClampZero)
			{
				if(i == 0)
				{
					if(_isReverse)
					{
						valueToAdd = -Mathf.Clamp(_dataSamples[i],0,Mathf.Infinity) * _amplitude;
					}
					else{
						valueToAdd = Mathf.Clamp(_dataSamples[i],0,Mathf.Infinity) * _amplitude;
					}
				}
				else{
					if(_isReverse)
					{
						valueToAdd = Mathf.Clamp(_dataSamples[i],0,Mathf.Infinity) * _amplitude;
					}
					else{
						valueToAdd = -Mathf.Clamp(_dataSamples[i],0,Mathf.Infinity) * _amplitude;
					}
				}
			}
			else if(_clampAbs)
			{
				if(i == 0)
				{
					if(_isReverse)
					{
						valueToAdd = -Mathf.Abs(_dataSamples[i])* _amplitude;
					}
					else{
						valueToAdd = Mathf.Abs(_dataSamples[i])* _amplitude;
					}
				}
				else{
					if(_isReverse)
					{
						valueToAdd = Mathf.Abs(_dataSamples[i])* _amplitude;
					}
					else{
						valueToAdd = -Mathf.Abs(_dataSamples[i])* _amplitude;
					}
				}
			}
			else{
				if(i == 0)
				{
					if(_isReverse)
					{
						valueToAdd = -_dataSamples[i]* _amplitude;
					}
					else{
						valueToAdd = _dataSamples[i]* _amplitude;
					}
				}
				else{
					if(_isReverse)
					{
						valueToAdd = _dataSamples[i]* _amplitude;
					}
					else{
						valueToAdd = -_dataSamples[i]* _amplitude;
					}
				}
			}

			// A jump larger than _treshold is averaged, e.g. previous 1.0, new 3.0 and threshold 1
			// give 2.0.
			if(valueToAdd - exValueToAdd > _treshold || exValueToAdd - valueToAdd > _treshold){
				valueToAdd = (valueToAdd + exValueToAdd) / 2;
			}

			exValueToAdd = valueToAdd;
			// Target y is the slot plus the offset, e.g. cube 2 with spacing 4 and offset -0.5
			// goes to 7.5.
			newPos = new Vector3(0,(valueToAdd+((i)*_levelOffset)),0);
			_cubeSamples[i].transform.localPosition = Vector3.MoveTowards(_cubeSamples[i].transform.localPosition,newPos,_cubeSpeed*Time.deltaTime);
			gos[i].transform.localPosition = newPos;
		}
	}

	void RazWave(){
		for(int i=0; i<_cubeSamples.Length; i++)
		{
			Vector3 newPos = _cubeSamples[i].transform.position;				
			newPos = new Vector3(newPos.x,0,newPos.z);
			_cubeSamples[i].transform.position = Vector3.MoveTowards(_cubeSamples[i].transform.position,newPos,_cubeSpeed*Time.deltaTime);
		}
	}

	public void CleanLevel(){
		// Destroys every child, including the debug cubes that share this parent.
		for(int i=_levelCubeParent.childCount-1;i>-1;i--)
		{
			Destroy(_levelCubeParent.GetChild(i).gameObject);
		}
	}
}
