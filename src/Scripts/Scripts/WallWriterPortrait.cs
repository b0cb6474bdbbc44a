/*
 * Holds the portrait wall and the newest post WallWriter placed on it.
 */
using UnityEngine;

public class WallWriterPortrait : MonoBehaviourSingleton<WallWriterPortrait>
{
	public RectTransform wall;
	[HideInInspector]
	public GameObject newestPost;

	public GameObject GetTargetPost()
	{
		return newestPost;
	}
}
