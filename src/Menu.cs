/*
 * Clicking a collider tagged Play starts the fade to opaque, and once the fade image is fully
 * opaque scene 1 loads; Escape quits.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Menu : MonoBehaviour {

	Fade _fade;

	void Start () {
		_fade = FindObjectOfType<Fade>();
	}
	
	void Update () {
		if(Input.GetKeyDown(KeyCode.Mouse0))
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if(Physics.Raycast(ray,out hit))
			{
				if(hit.collider.tag == "Play")
				{
					_fade.FadeIn();
				}
			}
		}
		if(_fade._fadeImage.canvasRenderer.GetColor().a >=1)
		{
			Play();
		}
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
	}

	void Credits(){

	}

	void Play(){
		SceneManager.LoadScene(1);
	}

	void HowToPlay(){

	}
}
