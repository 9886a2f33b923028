/*
 * Loads the scene named by nextSceneName in the background with activation held back, while a
 * slider and text show progress and an image spins each frame. Unity reports progress no higher
 * than 0.9 while activation is held, so from 0.9 the bar shows 100% and the text becomes a key
 * prompt; the first key press then lets the scene activate, and the loop ends once loading is
 * done.
 */
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class LoadSceneNextSence : MonoBehaviour
{
	
	public Text progress;
	private float progressValue;
	public Slider slider;
	[Tooltip("下个场景的名字")]
	public string nextSceneName;
	public GameObject Image;
	private AsyncOperation async;

	void Start()
	{
		StartCoroutine("LoadScene");
	}

	void Update()
	{
		Image.transform.Rotate(UnityEngine.Vector3.up,-40*Time.deltaTime);
	}

	IEnumerator LoadScene()
	{
		async = SceneManager.LoadSceneAsync(nextSceneName);
		async.allowSceneActivation = false;
		// Without a key press after 0.9, isDone stays false and this loop keeps waiting.
		while (!async.isDone)
		{
			if (async.progress < 0.9f)
			{
				progressValue = async.progress;
			}
			else
			{
				progressValue = 1.0f;	
			}

			slider.value = progressValue;
			progress.text = "游乐场建造中..." + (int)(slider.value * 100) + " %";

			if (progressValue >= 0.9)
			{
				progress.text = "按任意键继续";

				if (Input.anyKeyDown)
				{
					async.allowSceneActivation = true;
				}
			}

			yield return null;
		}
		
	}

}
