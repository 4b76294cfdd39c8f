using UnityEngine;
/// <summary>
/// The base of the screens that draw numbers (the level HUD and the level selects): it holds the
/// paused flag and splits a number or label into the characters that become digit textures.
/// </summary>
public class ScreenManager : MonoBehaviour {
protected bool paused;
	
	public char[] Split(int value)
	{
		return Split(value.ToString());
	}
	
	public char[] Split(string value)
	{
		return value.ToCharArray();
	}
}
