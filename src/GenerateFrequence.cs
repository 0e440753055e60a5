using UnityEngine;

public class GenerateFrequence : MonoBehaviour {

	public AudioSource AS;

	public GameObject _cubeSpectrumPrefab;
	public Transform _cubeSpectrumParent;
	public int _amplitude;
	public float _clampMinValue;
	public float _clampMaxValue;

	public float[] _dataSpectrum;
	public float[] _bandSpectrum;
	public GameObject[] _cubeSpectrum;
	
	void Start () {
		InitFREQ();
		CreateInstances();			
	}

	/// <summary>
	/// Counts how many times the length can be halved before reaching zero, e.g. 512 gives 9, so
	/// there is one band per octave plus one.
	/// </summary>
	void InitFREQ(){
		//log2 Vector lenght 512 = 2^9 = 9
		//get nbr octaves
		int v = _dataSpectrum.Length;
		int WantedBands = 0;
		for (int i=0; i<_dataSpectrum.Length;i++) {
			v >>= 1;
			if(v <= 0){
				break;
			}
			WantedBands++;
		}
		
		_bandSpectrum = new float[WantedBands+1];
		_cubeSpectrum = new GameObject[WantedBands+1];
	}

	public void CreateInstances(){
		for(int i = 0; i < _cubeSpectrum.Length; i++)
		{
			_bandSpectrum[i] = 0;
			_cubeSpectrum[i] = Instantiate(_cubeSpectrumPrefab,new Vector3(i,0,0),Quaternion.identity);
			_cubeSpectrum[i].transform.SetParent(_cubeSpectrumParent,false);
			_cubeSpectrum[i].GetComponentInChildren<Renderer>().material.SetColor("_Color", Color.cyan);
		}
		// The engine refuses a repeat rate of 0; one of 1/60 s refreshes the spectrum every frame.
		InvokeRepeating("GetSprectrum",0,1/60f);
	}
	
	void Update () {
	}

	public void GetSprectrum(){
		AS.GetSpectrumData(_dataSpectrum,0,FFTWindow.BlackmanHarris);		
		
		GenerateWave2();
	}

	void GenerateWave(){
		for(int i=0;i<_cubeSpectrum.Length;i++)
		{
			Vector3 newPos = _cubeSpectrum[i].transform.localPosition;
			newPos = new Vector3(newPos.x,_dataSpectrum[i]*_amplitude,newPos.z);
			_cubeSpectrum[i].transform.localPosition = newPos;
		}

		for (int i=1; i< _dataSpectrum.Length-1; i++) {
			Debug.DrawLine(new Vector3(i-1,_dataSpectrum[i]+10,0), new Vector3(i,_dataSpectrum[i+1]+10,0),Color.red);
			Debug.DrawLine(new Vector3(i-1,Mathf.Log(_dataSpectrum[i-1])+10,2), new Vector3(i,Mathf.Log(_dataSpectrum[i])+10,2),Color.cyan);
			Debug.DrawLine(new Vector3(Mathf.Log(i-1),_dataSpectrum[i-1]-10,1), new Vector3(Mathf.Log(i),_dataSpectrum[i]-10,1),Color.green);
			Debug.DrawLine(new Vector3(Mathf.Log(i-1),Mathf.Log(_dataSpectrum[i-1]),3), new Vector3(Mathf.Log(i),Mathf.Log(_dataSpectrum[i]),3),Color.blue);
		}
	}
	
	/// <summary>
	/// Bands double in width: band 0 is bin 0, band 1 bins 1 to 2, band 2 bins 3 to 6, and so on;
	/// each band keeps the peak bin value.
	/// </summary>
	void GenerateWave2()
	{
		int y = 0;
		int lenght = 2;

		for (int i=0; i< _dataSpectrum.Length; i++) {
			float newValue = _dataSpectrum[i];
			float oldValue = _bandSpectrum[y];
			_bandSpectrum[y] = newValue > oldValue ? newValue : oldValue; 
			
			// At a band's last bin its cube is moved and its peak cleared, then y advances.
			if(i > lenght - 3)
			{
				// Height is clamped to the min and max range; a cube at the max turns red,
				// otherwise cyan.
				Vector3 newPos = new Vector3(_cubeSpectrum[y].transform.localPosition.x,Mathf.Clamp(_bandSpectrum[y]*_amplitude,_clampMinValue,_clampMaxValue),_cubeSpectrum[y].transform.localPosition.z);
				_cubeSpectrum[y].transform.localPosition = newPos;
				_bandSpectrum[y] = 0;

				if(_cubeSpectrum[y].transform.localPosition.y >= _clampMaxValue)
				{
					_cubeSpectrum[y].GetComponentInChildren<Renderer>().material.SetColor("_Color", Color.red);
				}
				else{
					_cubeSpectrum[y].GetComponentInChildren<Renderer>().material.SetColor("_Color", Color.cyan);
				}
				y++;
				lenght *= 2;
			}
		}
	}
}
