/*
 * Plays the click, buy and upgrade clips as overlapping one-shots on a single shared AudioSource.
 */
using UnityEngine;

public class SoundManager : MonoBehaviourSingletonPersistent<SoundManager>
{
	public AudioSource source;
	public AudioClip click;
	public AudioClip buy;
	public AudioClip upgrade;

	public void PlayClick()
	{
		source.PlayOneShot(click);
	}

	public void PlayBuy()
	{
		source.PlayOneShot(buy);
	}

	public void PlayUpgrade()
	{
		source.PlayOneShot(upgrade);
	}
}
