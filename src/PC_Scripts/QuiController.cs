using UnityEngine;

public class QuiController : MonoBehaviour {
	public GameObject popup;//our options
    //open/close the option box by clicking a button
    public void OpenWindows()
    {
		MonoBehaviourSingletonPersistent<SoundManager>.Instance.PlayClick ();//play the click sound
		popup.SetActive (!popup.activeSelf);//click to open/close..
    }
	//close by quiting the app
	public void CloseProgram()
	{
		// Application.Quit has no effect when running in the Editor.
		Application.Quit ();
	}
	//we open/close the option box when we push 'esc' on the keyboard
	 void Update()
    {
        // Escape calls the same toggle as the button, so pressing it again closes the box.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
			OpenWindows ();
        }
    }
	}
