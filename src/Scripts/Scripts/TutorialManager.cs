/*
 * Shows tutorial hints. Each TutoN call checks progress saved in PlayerPrefs and, when due, writes
 * its text to both panels and moves the given network's arrow onto a target. Tuto1 to Tuto4 run
 * strictly in order, once each; Tuto6 and Tuto7 run once each, only after Tuto1. Only one arrow
 * shows at a time.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviourSingleton<TutorialManager>
{
	public PanelTutorialController panel;
	public PanelTutorialController panelPortrait;

	private RectTransform arrow;

	// steps 1-4 in order, kept in PlayerPrefs
	bool Step(int from)
	{
		// Out-of-turn calls do nothing: with TutorialStep at 2, Tuto4 returns and only Tuto3 moves
		// it to 3.
		if (PlayerPrefs.GetInt("TutorialStep", 0) != from)
		{
			return false;
		}
		PlayerPrefs.SetInt("TutorialStep", from + 1);
		return true;
	}

	bool Once(string key)
	{
		// Needs TutorialStep of at least 1, so these one-off hints wait until Tuto1 has shown.
		if (PlayerPrefs.GetInt("TutorialStep", 0) < 1 || PlayerPrefs.GetInt(key, 0) > 0)
		{
			return false;
		}
		PlayerPrefs.SetInt(key, 1);
		return true;
	}

	void Show(SocialNetworkScript sn, RectTransform target, string first, string second = "")
	{
		if (second == string.Empty)
		{
			panel.OneBoxText(first);
			panelPortrait.OneBoxText(first);
		}
		else
		{
			panel.TwoBoxText(first, second);
			panelPortrait.TwoBoxText(first, second);
		}
		// Hides the previous arrow, which may belong to another network, before taking this one.
		OffArrow();
		arrow = sn.arrow;
		arrow.position = target.position;
		arrow.gameObject.SetActive(true);
	}

	public void Tuto1(SocialNetworkScript sn)
	{
		if (Step(0))
		{
			Show(sn, sn.rootClicker, "Tap " + sn.socialNetworkName + " to write a post!");
		}
	}

	public void Tuto2(SocialNetworkScript sn)
	{
		if (Step(1))
		{
			Show(sn, sn.rootClicker, "Every post wins you followers. Keep posting!");
		}
	}

	public void Tuto3(SocialNetworkScript sn)
	{
		if (Step(2))
		{
			Show(sn, sn.rootUpgrade, "You can afford an upgrade!", "The Input Tool makes a post take fewer taps.");
		}
	}

	public void Tuto4(SocialNetworkScript sn)
	{
		if (Step(3))
		{
			Show(sn, sn.rootUpgrade, "Well done! Each upgrade costs more than the last one.");
		}
	}

	public void Tuto6(SocialNetworkScript sn)
	{
		if (Once("Tutorial6"))
		{
			Show(sn, sn.rootClicker, "You discovered " + sn.socialNetworkName + "!", "Tap GET to join it with your followers.");
		}
	}

	public void Tuto7(SocialNetworkScript sn)
	{
		if (Once("Tutorial7"))
		{
			Show(sn, sn.rootClicker, "You joined " + sn.socialNetworkName + "! Tap it to post there too.");
		}
	}

	public void Click()
	{
		panel.ClickEvent();
		panelPortrait.ClickEvent();
	}

	public void OffArrow()
	{
		if (arrow != null)
		{
			arrow.gameObject.SetActive(false);
		}
	}
}
