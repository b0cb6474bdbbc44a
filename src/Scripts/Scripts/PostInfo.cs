/// <summary>
/// One post template read from Posts: its network, text, image, image2 and anim.
/// </summary>
public class PostInfo
{
	public string socialNetwork;
	public string text;
	public string image;
	public string image2;
	public string anim;
}
