/*
 * Persistent singleton holding the player's name and gender across scenes; Escape quits only in
 * build index 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerInfo : MonoBehaviourSingletonPersistent<PlayerInfo>
{
	public Gender gender;
	public string namePlayer;

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (SceneManager.GetActiveScene().buildIndex == 0)
			{
				Application.Quit();
			}
		}
	}
}
