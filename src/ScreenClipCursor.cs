using UnityEngine;

/// <summary>
/// Keeps the pointer inside the game's 16:9 screen area (the part AspectUtility letterboxes to).
/// </summary>
public class ScreenClipCursor
{
	public int xOffset;
	public int yOffset;
	public int screenWidth;
	public int screenHeight;

	private const float wantedAspectRatio = 16.0f / 9.0f;

	public void UpdateClipCursor()
	{
		screenWidth = Screen.width;
		screenHeight = Screen.height;
		if ((float)Screen.width / Screen.height > wantedAspectRatio)
			screenWidth = Mathf.RoundToInt(Screen.height * wantedAspectRatio);
		else
			screenHeight = Mathf.RoundToInt(Screen.width / wantedAspectRatio);
		xOffset = (Screen.width - screenWidth) / 2;
		yOffset = (Screen.height - screenHeight) / 2;
		Input.mouseClip = new Rect(xOffset, yOffset, screenWidth, screenHeight);
	}
}
