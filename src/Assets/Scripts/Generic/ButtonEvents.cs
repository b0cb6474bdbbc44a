/*
 * Captures an image of the current target post from the wall and shares it. Each public entry
 * point starts a coroutine that clones the post under rootPhoto and renders renderPostCamera into
 * a temporary 1200x1200 render texture. The coroutine copies the post's area into a Texture2D,
 * encodes it as PNG into the shared bytes field and strips the color tags from the post text. The
 * Facebook path passes the bytes and text to FacebookManager.PostPhoto. The Twitter path writes
 * the bytes to tweet.png in persistent data, then calls TwitterPost.PostTweet.
 */
using UnityEngine;
using System.Collections;

public class ButtonEvents : MonoBehaviour
{
    public RenderTexture renderTexture;
    private Texture2D texture;
    public Camera renderPostCamera;
    /// <summary>
    /// PNG data from the latest capture, shared between the capture coroutines and
    /// SaveTextureToFile.
    /// </summary>
    private byte[] bytes;
    public Transform rootPhoto;
    private GameObject tarjetPost;
    
    public void PostFacebook()
    {
        // A new capture does not start while FacebookManager reports that a share is already in
        // progress.
        if (!MonoBehaviourSingletonPersistent<FacebookManager>.Instance.SharingImage)
        {
            StartCoroutine(GetTexture());
        }
    }

    public void PostTwitter()
    {
        StartCoroutine(GetTextureTwitter());
    }

    /// <summary>
    /// If the wall returns no target post, nothing is captured or posted.
    /// </summary>
    IEnumerator GetTexture()
    {
        tarjetPost = MonoBehaviourSingleton<WallWriterPortrait>.Instance.GetTargetPost();

        if (tarjetPost != null)
        {
            GameObject clone = Instantiate(tarjetPost);
            clone.transform.SetParent(rootPhoto);
            clone.transform.localScale = Vector3.one;
            // Pins the clone's pivot and anchors to its bottom centre and lifts it 100 units,
            // which puts it at a fixed spot in the camera's view for the capture.
            clone.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0f);
            clone.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0f);
            clone.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0f);
            clone.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 100f);


            // The capture is the post's width plus 100, and exactly the post's height.
            Vector2 picSize = clone.GetComponent<RectTransform>().sizeDelta + new Vector2(100, 0);

            RenderTexture newTexure = new RenderTexture(1200, 1200, 24);

            // Hides the message text and its box so they are left out of the image; the text is
            // still read from the clone afterwards.
            clone.GetComponent<Post>().message.enabled = false;
            clone.GetComponentInChildren<MessageBoxSize>().gameObject.SetActive(false);
            yield return new WaitForEndOfFrame();

            renderPostCamera.gameObject.SetActive(true);

            renderPostCamera.depth = 10;

            renderPostCamera.targetTexture = newTexure;
            // Renders a single frame by hand into the temporary texture, then the camera is
            // switched off again below.
            renderPostCamera.Render();

            RenderTexture.active = newTexure;

            texture = new Texture2D(Mathf.RoundToInt(picSize.x), Mathf.RoundToInt(picSize.y), TextureFormat.RGB24, true);

            // Reads a rectangle centred horizontally in the 1200-pixel render: for a 700x500
            // capture it starts at x = 250, y = 700.
            texture.ReadPixels(new Rect((1200 - picSize.x) / 2, 1200 - picSize.y, picSize.x, picSize.y), 0, 0);
            texture.Apply();
            // The camera target and the active render texture are cleared before the temporary
            // texture is destroyed.
            renderPostCamera.targetTexture = null;
            RenderTexture.active = null;
            Destroy(newTexure);

            renderPostCamera.depth = -10;
            renderPostCamera.gameObject.SetActive(false);

            yield return 0;



            bytes = texture.EncodeToPNG();
            Destroy(texture);

            string message = clone.GetComponent<Post>().message.text;

            // Splitting on the opening and closing color tags and joining the pieces removes the
            // coloring, so "a <color=#4f90ff>b</color>" becomes "a b".
            string[] splitMessage = message.Split(new string[] { "<color=#4f90ff>", "</color>" }, System.StringSplitOptions.None);
            message = string.Empty;
            foreach (var cut in splitMessage)
            {
                message += cut;
            }

            Destroy(clone);

            MonoBehaviourSingletonPersistent<FacebookManager>.Instance.PostPhoto(bytes, message);
        }
    }

    IEnumerator GetTextureTwitter()
    {
        tarjetPost = MonoBehaviourSingleton<WallWriterPortrait>.Instance.GetTargetPost();

        if (tarjetPost != null)
        {
            GameObject clone = Instantiate(tarjetPost);
            clone.transform.SetParent(rootPhoto);
            clone.transform.localScale = Vector3.one;
            clone.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0f);
            clone.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0f);
            clone.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0f);
            clone.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 100f);


            Vector2 picSize = clone.GetComponent<RectTransform>().sizeDelta + new Vector2(100, 0);

            // Twitter images are at least 800 wide and 420 tall, and the height gets 100 extra: a
            // 500x200 post becomes 600x200 after the width padding, then 800x420.
            picSize = new Vector2((picSize.x) > 800 ? picSize.x : 800f, picSize.y + 100 > 420 ? picSize.y + 100 : 420);

            RenderTexture newTexure = new RenderTexture(1200, 1200, 24);

            // Instead of being hidden as in the Facebook path, the message text and its box are
            // shifted 400 units left and stay enabled.
            clone.GetComponent<Post>().message.GetComponent<RectTransform>().anchoredPosition -= new Vector2(400, 0);
            clone.GetComponentInChildren<MessageBoxSize>().GetComponent<RectTransform>().anchoredPosition -= new Vector2(400, 0);
            yield return new WaitForEndOfFrame();

            renderPostCamera.gameObject.SetActive(true);

            renderPostCamera.depth = 10;

            renderPostCamera.targetTexture = newTexure;
            renderPostCamera.Render();

            RenderTexture.active = newTexure;

            texture = new Texture2D(Mathf.RoundToInt(picSize.x), Mathf.RoundToInt(picSize.y), TextureFormat.RGB24, true);

            texture.ReadPixels(new Rect((1200 - picSize.x) / 2, 1200 - picSize.y, picSize.x, picSize.y), 0, 0);
            texture.Apply();
            renderPostCamera.targetTexture = null;
            RenderTexture.active = null;
            Destroy(newTexure);

            renderPostCamera.depth = -10;
            renderPostCamera.gameObject.SetActive(false);

            yield return 0;



            bytes = texture.EncodeToPNG();
            Destroy(texture);

            string message = clone.GetComponent<Post>().message.text;

            string[] splitMessage = message.Split(new string[] { "<color=#4f90ff>", "</color>" }, System.StringSplitOptions.None);
            message = string.Empty;
            foreach (var cut in splitMessage)
            {
                message += cut;
            }

            Destroy(clone);

            SaveTextureToFile();

            // Waits one frame after the file is written before the tweet is posted.
            yield return 0;

            MonoBehaviourSingletonPersistent<TwitterPost>.Instance.PostTweet();
        }
    }

    void SaveTextureToFile()
    {
        // Overwrites tweet.png in persistentDataPath with the latest bytes and logs the full path
        // first.
        Debug.Log(Application.persistentDataPath + "/tweet.png");
        System.IO.File.WriteAllBytes(Application.persistentDataPath + "/tweet.png", bytes);
    }
}
