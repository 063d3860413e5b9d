/*
 * A menu entry that turns red when highlighted and white otherwise, and on press sends its
 * buttonMessage to its parent. Mouse hover and click drive it directly; with a gamepad, a
 * controller such as PauseMenu calls ButtonEnter, ButtonExit and ButtonPressed by message.
 */
using UnityEngine;

public class PauseMenuButton : MonoBehaviour 
{
	private bool gamePad;
	
	private TextMesh theText;
	
	private bool overButton;
	
	public string buttonMessage = string.Empty;

	private void Awake()
	{
		gamePad = GameInfo.Instance.GamePad;
		theText = gameObject.GetComponent<TextMesh>();
	}
	
	private void ButtonPressed()
	{
		transform.parent.SendMessage(buttonMessage);
	}
	
	private void OnMouseEnter()
	{
		overButton = true;
		ButtonEnter();
	}
	
	private void Update()
	{
		if (!gamePad && Input.GetKeyUp(KeyCode.Mouse0) && overButton)
		{
			ButtonPressed();
		}
	}
	
	private void OnMouseExit()
	{
		overButton = false;
		ButtonExit();
	}
	
	public void ButtonEnter()
	{
		theText.color = Color.red;
	}
	
	public void ButtonExit()
	{
		theText.color = Color.white;
	}
	
	/// <summary>
	/// Clearing hover and colour here makes a reopened menu start unhighlighted.
	/// </summary>
	private void OnDisable()
	{
		overButton = false;
		theText.color = Color.white;
	}
}
