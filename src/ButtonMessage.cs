/*
 * Relays clicks and hover on a button to a receiver by SendMessage. ButtonPressed activates an
 * optional object, plays a sound and sends buttonMessage with buttonVar. Mouse enter and exit run
 * the public ButtonEnter and ButtonExit, which other code can also call by name.
 */
using UnityEngine;

public class ButtonMessage : MonoBehaviour
{
    public GameObject receiverObject;

    public string buttonMessage = string.Empty;
	public int buttonVar;
	public AlphaFade hoverSpriteFade;
    public TextFade hoverTextFade;
	public GameObject onClickGameObject;
    public bool cheatCodeButton;

	private void ButtonPressed ()
	{
		if (onClickGameObject)
		{
			onClickGameObject.SetActive(true);
		}

        AudioController.Play("buttonPress");
		receiverObject.SendMessage(buttonMessage, buttonVar);
	}

    private void OnMouseEnter()
    {
        ButtonEnter();
    }

    private void OnMouseExit()
    {
        ButtonExit();
    }

	public void ButtonEnter ()
	{
        AudioController.Play("buttonHover");
		// The sprite fade takes precedence, and the text fade runs only when no sprite fade is
		// set; the sign of the 0.06 step picks fading in or out.
		if (hoverSpriteFade)
		{
			hoverSpriteFade.StartFade(0.06f, true);
		}else if (hoverTextFade)
        {
            hoverTextFade.FadeTheText(0.06f);
        }
        // Cheat code buttons also send EnteredButton and DisplayStats with buttonVar; ButtonExit
        // pairs these with ExitedButton and HideStats.
        if (cheatCodeButton)
        {
            receiverObject.SendMessage("EnteredButton", buttonVar);
            receiverObject.SendMessage("DisplayStats", buttonVar);
        }

	}

	public void ButtonExit (){
		if (hoverSpriteFade)
		{
			hoverSpriteFade.StartFade(-0.06f, false);
		}else if (hoverTextFade)
        {
            hoverTextFade.FadeTheText(-0.06f);
        }
        if (cheatCodeButton)
        {
            receiverObject.SendMessage("ExitedButton", buttonVar);
            receiverObject.SendMessage("HideStats");
        }
	}
}
