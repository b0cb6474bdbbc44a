/*
 * Writes the player's posts onto two walls at once, its own and WallWriterPortrait's, keeping a
 * separate element list for each. A post uses a random template for its network from the Posts
 * resource, which is read on first use only. Repeats on the same network within runTime seconds
 * are merged into one counter element. Each new element is placed at the wall's bottom after a
 * separator bar, unless the wall is empty, and NewElementInWall is raised with its height.
 */
using System.Collections.Generic;
using UnityEngine;

public class WallWriter : MonoBehaviourSingleton<WallWriter>
{
	public delegate void HandleNewElementInWall(float move);
	/// <summary>
	/// Raise calls this with no null check, so a subscriber must exist before the first element.
	/// </summary>
	public event HandleNewElementInWall NewElementInWall;

	public RectTransform wall;
	public Sprite[] idiograms;
	public float runTime = 1.5f;
	public int maxElements = 30;

	private List<PostInfo> posts;
	private List<GameObject> elements = new List<GameObject>();
	private List<GameObject> elementsPortrait = new List<GameObject>();

	private string lastNetwork;
	private float lastPostTime;
	private int pending;
	private Acumulador acumulador, acumuladorPortrait;

	public void WritePost(SocialNetworkScript sn)
	{
		// a quick run of one network's posts is counted on one Acumulador
		if (sn.socialNetworkName == lastNetwork && Time.time - lastPostTime < runTime)
		{
			// Each repeat restarts the window: tapping every second with runTime 1.5 keeps one run
			// going.
			lastPostTime = Time.time;
			pending++;
			// The run's first post stays a Post, so the counter shows only the later ones: three
			// quick taps give a Post, then a counter at 2.
			if (acumulador == null)
			{
				Separate();
				acumulador = Place(wall, elements, "Prefabs/Acumulador").GetComponent<Acumulador>();
				acumuladorPortrait = Place(WallWriterPortrait.Instance.wall, elementsPortrait, "Prefabs/Acumulador").GetComponent<Acumulador>();
				acumulador.EventRegister(this);
				acumuladorPortrait.EventRegister(this);
				Raise(acumulador.gameObject);
			}
			acumulador.SetAcumulatr(pending, sn.socialNetworkName);
			acumuladorPortrait.SetAcumulatr(pending, sn.socialNetworkName);
			return;
		}

		lastNetwork = sn.socialNetworkName;
		lastPostTime = Time.time;
		pending = 0;
		// Dropping the counters ends the run; the next repeat builds a new one.
		acumulador = null;
		acumuladorPortrait = null;

		if (posts == null)
		{
			ReadPosts();
		}
		List<PostInfo> own = posts.FindAll(p => p.socialNetwork == sn.socialNetworkName);
		PostInfo info = own[Random.Range(0, own.Count)];
		string message = "<color=#4f90ff>" + GameManager.Instance.namePlayer + "</color> " + info.text;

		Separate();
		Post post = Place(wall, elements, "Prefabs/Post").GetComponent<Post>();
		Post postPortrait = Place(WallWriterPortrait.Instance.wall, elementsPortrait, "Prefabs/Post").GetComponent<Post>();
		post.WritePost(message, idiograms, info);
		postPortrait.WritePost(message, idiograms, info);
		post.EventRegister(this);
		postPortrait.EventRegister(this);
		// Only the portrait copy is recorded, for WallWriterPortrait.GetTargetPost.
		WallWriterPortrait.Instance.newestPost = postPortrait.gameObject;
		Raise(post.gameObject);
	}

	void Separate()
	{
		if (elements.Count > 0)
		{
			GameObject bar = Place(wall, elements, "Prefabs/BarSeparator");
			bar.GetComponent<BarSeparatorMove>().EventRegister(this);
			Place(WallWriterPortrait.Instance.wall, elementsPortrait, "Prefabs/BarSeparator").GetComponent<BarSeparatorMove>().EventRegister(this);
			Raise(bar);
		}
	}

	// a new element starts just below the bottom of the wall; Raise slides it and the older ones up
	GameObject Place(Transform parent, List<GameObject> list, string prefab)
	{
		GameObject element = (GameObject)Instantiate(Resources.Load(prefab), parent);
		element.transform.localScale = Vector3.one;
		element.transform.localPosition = new Vector3(element.transform.localPosition.x, -element.GetComponent<RectTransform>().sizeDelta.y, 0f);
		list.Add(element);
		// Trims the oldest entry once a list passes maxElements; with 30, adding the 31st destroys
		// the first.
		if (list.Count > maxElements)
		{
			Destroy(list[0]);
			list.RemoveAt(0);
		}
		return element;
	}

	void Raise(GameObject element)
	{
		NewElementInWall(element.GetComponent<RectTransform>().sizeDelta.y);
	}

	void ReadPosts()
	{
		posts = new List<PostInfo>();
		JSONObject j = new JSONObject(Resources.Load<TextAsset>("Posts/Posts").text);
		// Walks the first member of the root, taking each of its children as one post; unknown
		// keys are skipped and missing fields stay null.
		foreach (JSONObject data in j.list[0].list)
		{
			PostInfo info = new PostInfo();
			for (int i = 0; i < data.list.Count; i++)
			{
				switch (data.keys[i])
				{
					case "socialNetwork":
						info.socialNetwork = data.list[i].str;
						break;
					case "text":
						info.text = data.list[i].str;
						break;
					case "image":
						info.image = data.list[i].str;
						break;
					case "image2":
						info.image2 = data.list[i].str;
						break;
					case "anim":
						info.anim = data.list[i].str;
						break;
				}
			}
			posts.Add(info);
		}
	}
}
