/*
 * Fills a popup's title, message and button labels, and switches the click and sound components on
 * its inherited background on or off.
 */
using UnityEngine;

public class Evac_PopupWindowGeneral : Evac_PopupWindow
{
	public UILabel titleLabelJP;
	public UILabel messageLabel;

	public UILabel[] buttonLabel;

	public void SetTitleLabel(string textJP, string textUS = "")
	{
		this.titleLabelJP.text = textJP;
	}

	public void SetMessageLabel(string text)
	{
		this.messageLabel.text = text;
	}

	public void SetButtonLabel(int index, string text)
	{
		// An index at or past the array length is silently ignored.
		if( this.buttonLabel.Length <= index ){ return; }

		this.buttonLabel[index].text = text;
	}

	public void EnableBgEvent(bool enable)
	{
		// Either component may be absent, and a missing one is skipped.
		Evac_UIButton uiButton = this.alphaBG.gameObject.GetComponent<Evac_UIButton>();
		if( uiButton != null )
		{
			uiButton.enabled = enable;
		}

		Evac_UIPlaySound uiPlaySound = this.alphaBG.gameObject.GetComponent<Evac_UIPlaySound>();
		if( uiPlaySound != null )
		{
			uiPlaySound.enabled = enable;
		}
	}
}
