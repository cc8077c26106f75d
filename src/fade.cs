/*
 * Loading-screen fade. Start fades the canvas in over ten steps, then Ok loads the scene chosen by
 * GB.Perehod. Can survives the load, and FadeOut later lowers it in ten steps and destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class fade : MonoBehaviour {

public GameObject Can;
	private CanvasGroup canvasGroup;
	public Text load_text;
	string scene_name;
	public float time = 1f;


	void FadeOutF()
	{
		canvasGroup.alpha = 0f;
		SceneManager.UnloadSceneAsync("load");
	}

	public IEnumerator FadeOut()
	{
		// Ten steps of 0.1 with real-time waits of 1 to 10 ms each, about 55 ms in total and
		// unaffected by Time.timeScale.
		for (int i = 1; i < 11; i++)
		{
			yield return new WaitForSecondsRealtime(0.001f*i);
			canvasGroup.alpha = canvasGroup.alpha -0.1f;
		}
			Destroy(Can);
	}

	IEnumerator FadeIn()
	{
		for (int i = 1; i < 11; i++)
		{
			yield return new WaitForSecondsRealtime(0.001f*i);
			canvasGroup.alpha = canvasGroup.alpha +0.1f;
		}

		yield return null;
		Ok();
	}

	void Ok()
	{
		// A Perehod value that matches none of these leaves scene_name unchanged.
		if (GB.Perehod==("GameEditor"))
		{scene_name="editor";}

		if (GB.Perehod==("community"))
		{scene_name="game";}

		if (GB.Perehod==("PlayGame") | GB.Perehod=="PlayChallenge")
		{scene_name="game";}

		if (GB.Perehod==("BackPlayGame") | GB.Perehod=="BackGameEditor" 
			| GB.Perehod=="Backcommunity" | GB.Perehod=="BackPlayChallenge")
				{scene_name="menu";}

		SceneManager.LoadScene(scene_name);
	}

			void Awake(){

		DontDestroyOnLoad(Can);

				canvasGroup = GetComponent<CanvasGroup>();
		canvasGroup.alpha = 0f;
		}

		void Start () {

			StartCoroutine ("FadeIn");
		}

}
