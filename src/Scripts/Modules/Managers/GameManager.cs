/*
 * Runs the main game scene: it loads player details, restores the audio and score-sharing
 * preferences, hides both loading screens and keeps the scene matching the device orientation. Two
 * parallel UI setups exist, landscape and portrait, each with its own camera, canvas, followers
 * icon and glow animator. SetNewOrientation activates one set and moves the shared social network
 * transforms under that set's content root. It also points followersIcon and GlowAnimator at that
 * set's objects. Update polls the orientation and, about once a minute, asks LeaderboardManager to
 * save the score when the Facebook opt-in is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;
using Facebook.Unity;

public class GameManager : MonoBehaviourSingleton<GameManager>
{
    /// <summary>
    /// This value is what FacebookManager posts as the player's score.
    /// </summary>
    public double followers;

    public float timeScale;
    public bool savedGame;
    public double savedGameTime;

    public Animator GlowAnimator;
    public Animator GlowAnimatorLandscape;
    public Animator GlowAnimatorPortrait;
    public GameObject panelSocialNetworks;
    public GameObject panelTooltip;
    public GameObject panelTooltipPortrait;
    public Gender gender;
    [HideInInspector]
    public bool EnabledSaveScore;
    public string namePlayer;

    public Image followersIcon;
    public Image followersIconLandscape;
    public Image followersIconPortrait;

    /// <summary>
    /// The last orientation applied; Update compares it with Input.deviceOrientation every frame.
    /// </summary>
    DeviceOrientation orientation;
    public Camera cameraLandscape, cameraPortrait;
    public GameObject canvasLandscape, canvasPortrait;

    public CameraMirror mirror;

    public System.Collections.Generic.List<Transform> socialNetworkList;

    public Transform landscapeContentRoot, portraitContentRoot;

    public AudioListener listener;

    private float currentTime = 0f;

    /// <summary>
    /// Seconds between automatic score saves; currentTime adds up Time.deltaTime toward this value.
    /// </summary>
    private float timeRefreshScore = 60f;

    public LoadingScreen panelLoadingPortrait, panelLoadingLandscape;

    public RectTransform rootFollowersParticleL, rootFollowersParticleP;
    /// <summary>
    /// Picks the particle root of whichever layout is showing, judged by whether the landscape
    /// camera is active.
    /// </summary>
    public RectTransform RootFollowers
    {
        get { return cameraLandscape.gameObject.activeSelf ? rootFollowersParticleL : rootFollowersParticleP; }
    }

    IEnumerator Start()
    {
        Application.targetFrameRate = 30;

        gender = MonoBehaviourSingletonPersistent<PlayerInfo>.Instance.gender;
        namePlayer = MonoBehaviourSingletonPersistent<PlayerInfo>.Instance.namePlayer;

        landscapeContentRoot.gameObject.AddComponent<SocialNetworkReader>();
        
        timeScale = Time.timeScale;
        // This pass uses the raw sensor value; if that is flat or unknown, the switch takes its
        // default branch and no layout is applied yet.
        SetNewOrientation(false);
        
        listener = GetComponent<AudioListener>();
        // AudioOn defaults to 1, so audio stays on unless a 0 was saved.
        if (PlayerPrefs.GetInt("AudioOn", 1) > 0)
        {
            AudioListener.pause = false;
            AudioListener.volume = 1f;
        }
        else
        {
            AudioListener.pause = true;
            AudioListener.volume = 0f;
        }

        StartCoroutine(panelLoadingPortrait.HideLoadingScreen());
        StartCoroutine(panelLoadingLandscape.HideLoadingScreen());
        // Restores the opt-in that FacebookManager saved under FacebookSaveScore.
        EnabledSaveScore = PlayerPrefs.GetInt("FacebookSaveScore", 0) > 0;
        // After one frame, the layout is chosen from the screen shape, which always gives
        // landscape or portrait, so some layout is set even when the sensor reports a flat device.
        yield return 0;
        SetNewOrientation(true);
        MonoBehaviourSingleton<AnalyticsController>.Instance.FirstGameEvent();
    }

    public void OnEnable()
    {
    }

    void Update()
    {
        // Any change, including FaceUp or FaceDown, calls SetNewOrientation. Those values keep the
        // current layout, but orientation still records them so the call is not repeated every
        // frame.
        if(Input.deviceOrientation != orientation)
        {
            SetNewOrientation();
        }

        currentTime += Time.deltaTime;

        // At 30 fps each frame adds about 0.033 s, so a save happens roughly every 1800 frames;
        // the timer resets even when saving is disabled.
        if (currentTime > timeRefreshScore)
        {
            if (EnabledSaveScore)
            {
                MonoBehaviourSingleton<LeaderboardManager>.Instance.SaveScore();
            }
            currentTime = 0f;
        }
    }

    private void OnApplicationFocus(bool hasFocus)
    {
        if (hasFocus)
        {
            // On regaining focus, the layout is reapplied from the screen's current width and
            // height.
            SetNewOrientation(true);
        }
        else
        {
        }
    }

    /// <summary>
    /// firstTime ignores the sensor and decides by screen shape: width greater than height gives
    /// LandscapeLeft, otherwise Portrait, so a square screen counts as portrait.
    /// </summary>
    void SetNewOrientation(bool firstTime = false)
    {
        orientation = Input.deviceOrientation;

        if (firstTime)
        {
            if (Screen.width > Screen.height)
            {
                orientation = DeviceOrientation.LandscapeLeft;
            }
            else
            {
                orientation = DeviceOrientation.Portrait;
            }
        }
        
        // Only LandscapeLeft, LandscapeRight and Portrait change the layout; PortraitUpsideDown
        // and the flat or unknown values leave it as it was.
        switch (orientation)
        {
            // Landscape left
            // Landscape only
            case DeviceOrientation.LandscapeLeft:
            cameraLandscape.gameObject.SetActive(true);
            cameraPortrait.gameObject.SetActive(false);

            // The social network transforms are shared between layouts; they are reparented here,
            // with scale reset to 1 and z set to 0 so they sit flat in the landscape root.
            foreach (var sn in socialNetworkList)
            {
                sn.SetParent(landscapeContentRoot);
                sn.localScale = Vector3.one;
                sn.localPosition = new Vector3(sn.localPosition.x, sn.localPosition.y, 0f); 
            }

            // The root canvas and every nested canvas and raycaster are toggled, so the hidden
            // layout neither draws nor receives clicks.
            canvasLandscape.GetComponent<Canvas>().enabled = true;
            foreach (var canvas in canvasLandscape.GetComponentsInChildren<Canvas>())
            {
                canvas.enabled = true;
            }
            canvasLandscape.GetComponent<GraphicRaycaster>().enabled = true;
            foreach (var gr in canvasLandscape.GetComponentsInChildren<GraphicRaycaster>())
            {
                gr.enabled = true;
            }

            canvasPortrait.GetComponent<Canvas>().enabled = false;
            foreach (var canvas in canvasPortrait.GetComponentsInChildren<Canvas>())
            {
                canvas.enabled = false;
            }
            canvasPortrait.GetComponent<GraphicRaycaster>().enabled = false;
            foreach (var gr in canvasPortrait.GetComponentsInChildren<GraphicRaycaster>())
            {
                gr.enabled = false;
            }
            // Setting the alpha of every CanvasRenderer also hides the inactive layout's graphics.
            foreach (var cr in canvasPortrait.GetComponentsInChildren<CanvasRenderer>())
            {
                cr.SetAlpha(0f);
            }
            foreach (var cr in canvasLandscape.GetComponentsInChildren<CanvasRenderer>())
            {
                cr.SetAlpha(1f);
            }

            // Other code reads followersIcon and GlowAnimator, so they now point at the landscape
            // versions.
            followersIcon = followersIconLandscape;
            GlowAnimator = GlowAnimatorLandscape;
            break;

            // Landscape right
            // Landscape only
            case DeviceOrientation.LandscapeRight:
            // Same steps as LandscapeLeft.
            cameraLandscape.gameObject.SetActive(true);
            cameraPortrait.gameObject.SetActive(false);

            foreach (var sn in socialNetworkList)
            {
                sn.SetParent(landscapeContentRoot);
                sn.localScale = Vector3.one;
                sn.localPosition = new Vector3(sn.localPosition.x, sn.localPosition.y, 0f); 
            }

            canvasLandscape.GetComponent<Canvas>().enabled = true;
            foreach (var canvas in canvasLandscape.GetComponentsInChildren<Canvas>())
            {
                canvas.enabled = true;
            }
            canvasLandscape.GetComponent<GraphicRaycaster>().enabled = true;
            foreach (var gr in canvasLandscape.GetComponentsInChildren<GraphicRaycaster>())
            {
                gr.enabled = true;
            }

            canvasPortrait.GetComponent<Canvas>().enabled = false;
            foreach (var canvas in canvasPortrait.GetComponentsInChildren<Canvas>())
            {
                canvas.enabled = false;
            }
            canvasPortrait.GetComponent<GraphicRaycaster>().enabled = false;
            foreach (var gr in canvasPortrait.GetComponentsInChildren<GraphicRaycaster>())
            {
                gr.enabled = false;
            }
            foreach (var cr in canvasPortrait.GetComponentsInChildren<CanvasRenderer>())
            {
                cr.SetAlpha(0f);
            }
            foreach (var cr in canvasLandscape.GetComponentsInChildren<CanvasRenderer>())
            {
                cr.SetAlpha(1f);
            }

            followersIcon = followersIconLandscape;
            GlowAnimator = GlowAnimatorLandscape;
            break;

            // Portrait
            // Portrait only
            case DeviceOrientation.Portrait:
            cameraLandscape.gameObject.SetActive(false);
            cameraPortrait.gameObject.SetActive(true);

            foreach (var sn in socialNetworkList)
            {
                sn.SetParent(portraitContentRoot);
                // Portrait doubles their scale: a transform at scale 1 in landscape becomes 2
                // here, and switching back resets it to 1.
                sn.localScale = Vector3.one * 2f;
                sn.localPosition = new Vector3(sn.localPosition.x, sn.localPosition.y, 0f); 
            }

            canvasLandscape.GetComponent<Canvas>().enabled = false;
            foreach (var canvas in canvasLandscape.GetComponentsInChildren<Canvas>())
            {
                canvas.enabled = false;
            }
            canvasLandscape.GetComponent<GraphicRaycaster>().enabled = false;
            foreach (var gr in canvasLandscape.GetComponentsInChildren<GraphicRaycaster>())
            {
                gr.enabled = false;
            }

            canvasPortrait.GetComponent<Canvas>().enabled = true;
            foreach (var canvas in canvasPortrait.GetComponentsInChildren<Canvas>())
            {
                canvas.enabled = true;
            }
            canvasPortrait.GetComponent<GraphicRaycaster>().enabled = true;
            foreach (var gr in canvasPortrait.GetComponentsInChildren<GraphicRaycaster>())
            {
                gr.enabled = true;
            }
            foreach (var cr in canvasPortrait.GetComponentsInChildren<CanvasRenderer>())
            {
                cr.SetAlpha(1f);
            }
            foreach (var cr in canvasLandscape.GetComponentsInChildren<CanvasRenderer>())
            {
                cr.SetAlpha(0f);
            }

            // The shared references now point at the portrait versions.
            followersIcon = followersIconPortrait;
            GlowAnimator = GlowAnimatorPortrait;
            break;

            default:
            break;
        }
    }
}
