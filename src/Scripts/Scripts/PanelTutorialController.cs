/*
 * Shows tutorial text in a fading panel, with one message or two shown in turn. Clicks are
 * forwarded to TutorialManager only after the panel has been visible for 1.5 s. ClickEvent then
 * shows the queued second message, or fades the panel out.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PanelTutorialController : MonoBehaviour
{
	public GameObject panel;
	public Text text;

	private float lifeTime;

	private string secondMessage = string.Empty;

	private float minLifeTime = 1.5f;

	public void OneBoxText(string message)
	{
		panel.SetActive(true);
		// Kills a running fade-out, so its OnComplete cannot deactivate the panel that is being
		// shown again.
		panel.GetComponent<CanvasGroup>().DOKill();
		panel.GetComponent<CanvasGroup>().DOFade(1, 0.4f);
		text.text = message;
		secondMessage = string.Empty;
		lifeTime = Time.time;
	}

	public void TwoBoxText(string firstMessage, string secondMessage)
	{
		panel.SetActive(true);
		panel.GetComponent<CanvasGroup>().DOKill();
		panel.GetComponent<CanvasGroup>().DOFade(1, 0.4f);
		text.text = firstMessage;
		this.secondMessage = secondMessage;
		lifeTime = Time.time;
	}

	public void Click()
	{
		// Taps within 1.5 s of the panel appearing are ignored.
		if (Time.time - lifeTime > minLifeTime)
		{
			TutorialManager.Instance.Click();
		}
	}

	public void ClickEvent()
	{
		// Shows the second message on the first advance and hides the panel on the next.
		if (secondMessage != string.Empty)
		{
			text.text = secondMessage;
			secondMessage = string.Empty;
		}
		else
		{
			panel.GetComponent<CanvasGroup>().DOKill();
			panel.GetComponent<CanvasGroup>().DOFade(0, 0.4f).OnComplete(()=>{panel.SetActive(false);});
			text.text = string.Empty;
            TutorialManager.Instance.OffArrow();
		}
	}
}
