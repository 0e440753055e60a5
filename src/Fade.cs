/*
 * Fades a UI image, ignoring time scale. At start it fades to opaque if fully clear and to clear
 * if fully opaque; other alphas start no fade.
 */
using UnityEngine;
using UnityEngine.UI;

public class Fade : MonoBehaviour {

	public Image _fadeImage;
	public float _fadeTime;

	public float _startAlpha;
	public float _currentAlpha;

	// Use this for initialization
	void Start () {
		_startAlpha = _fadeImage.canvasRenderer.GetColor().a;
		if(_startAlpha == 0)
		{
			_fadeImage.CrossFadeAlpha(1,_fadeTime,true);
		}
		if(_startAlpha == 1)
		{
			_fadeImage.CrossFadeAlpha(0,_fadeTime,true);	
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Only mirrors the alpha; other scripts read the canvas renderer directly.
		_currentAlpha = _fadeImage.canvasRenderer.GetColor().a;
	}

	public void FadeOut(){
		_fadeImage.CrossFadeAlpha(0,_fadeTime,true);
	}

	public void FadeIn(){
		_fadeImage.CrossFadeAlpha(1,_fadeTime,true);
	}
}
