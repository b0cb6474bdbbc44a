/*
 * Drives the title screen. A saved PlayerPrefs name skips straight to the "main" scene. Otherwise
 * the loading panel fades away and the player picks a gender with one of two buttons, then types a
 * name. Confirming a non-empty name stores it in PlayerInfo and PlayerPrefs, then loads "main"
 * behind the loading screen.
 */
using UnityEngine.UI;
using UnityEngine;

public class MainTitleControl : MonoBehaviour
{

	private Gender gender;
	private string namePlayer;

	public GameObject inputField;
	public GameObject button1;
	public GameObject button2;
	public Text nameField;
	public LoadingScreen panelLoading;
    public AudioListener audio;

    void Start()
	{
		namePlayer = PlayerPrefs.GetString("PlayerName", string.Empty);
		// Stored gender 0 means boy; any other value means girl.
		gender = PlayerPrefs.GetInt("PlayerGender", 0) == 0 ? Gender.boy : Gender.girl;
		// A saved name marks a returning player, so the title is never shown to them.
		if (namePlayer != string.Empty)
		{
			PlayerInfo.Instance.namePlayer = namePlayer;
			PlayerInfo.Instance.gender = gender;
			panelLoading.DirectLoad("main");
		}
		else
		{
			StartCoroutine(panelLoading.HideLoadingScreen());
		}

        // AudioOn defaults to 1, so sound is on until a zero is saved.
        if(PlayerPrefs.GetInt("AudioOn", 1) > 0)
        {
            AudioListener.pause = false;
            AudioListener.volume = 1f;
        }
        else
        {
            AudioListener.pause = true;
            AudioListener.volume = 0f;
        }
	}

	public void ButtonAction(int gender)
	{
		// Any value other than 0 selects girl.
		if (gender == 0)
		{
			this.gender = Gender.boy;
		}
		else
		{
			this.gender = Gender.girl;
		}
		inputField.SetActive(true);
		button1.SetActive(false);
		button2.SetActive(false);

		SoundManager.Instance.PlayClick();
	}

	public void EndEdit()
	{
		namePlayer = nameField.text;
		
		// An empty name is ignored and the input field stays open.
		if (namePlayer != string.Empty)
		{
			Debug.Log("Name: " + namePlayer + " Gender: " + (gender == Gender.boy ? "Boy" : "Girl"));
			PlayerInfo.Instance.namePlayer = namePlayer;
			PlayerInfo.Instance.gender = gender;

			// Saving the name here makes the next Start skip the title screen.
			PlayerPrefs.SetString("PlayerName", namePlayer);
			PlayerPrefs.SetInt("PlayerGender", gender == Gender.boy ? 0 : 1);

			StartCoroutine(panelLoading.ShowLoadingScreenAndLoadScene("main"));
		}
	}
}
