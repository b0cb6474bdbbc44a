/*
 * An empty MonoBehaviour whose Start and Update hooks do nothing.
 */
using UnityEngine;

public class SizeLandscapePanels : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
		
	}
}
