/*
 * Fades a full-screen CanvasGroup in or out with DOTween and starts asynchronous scene loads. The
 * coroutines wait for the fade length before they load or deactivate, so callers must run them
 * with StartCoroutine.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class LoadingScreen : MonoBehaviour
{
	public CanvasGroup loadingPanel;


	public void ShowLoadingScreen()
	{
		loadingPanel.gameObject.SetActive(true);
		loadingPanel.alpha = 0;
		loadingPanel.DOFade(1, 0.3f);
	}

	public IEnumerator ShowLoadingScreenAndLoadScene(string newScene)
	{
		loadingPanel.gameObject.SetActive(true);
		loadingPanel.alpha = 0;
		loadingPanel.DOFade(1, 0.3f);

		// Waits the 0.3 s fade so the panel is opaque before the new scene starts loading.
		yield return new WaitForSeconds(0.3f);
		SceneManager.LoadSceneAsync(newScene);
	}

	public void DirectLoad(string newScene)
	{
		SceneManager.LoadSceneAsync(newScene);
	}

	public IEnumerator HideLoadingScreen()
	{
		loadingPanel.alpha = 1;
		loadingPanel.DOFade(0, 0.5f);

		yield return new WaitForSeconds(0.5f);
		loadingPanel.gameObject.SetActive(false);
	}

}
