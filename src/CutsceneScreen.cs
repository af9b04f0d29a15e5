/*
 * Shows one line of cutscene text in timed phases. Phase 0 fades text and bubbles in and brings
 * the character in, 1 holds, and 2 fades out and optionally sends the character out. Update counts
 * textTime down and moves to the next phase once it passes zero. Phase 3 has no case, so the
 * countdown stays negative and Finished reports true. With timeout 4 a line lasts about 0.42 +
 * 4.21 + 0.63 = 5.26 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using Com.LuisPedroFonseca.ProCamera2D;
using DG.Tweening;

public class CutsceneScreen : MonoBehaviour {

	public Text uiText;
	public CutceneCharacterAnimation character;
	public Image[] bubles;
	public float timeout = 4;
	public bool characterIn;
	public bool characterOut;

	private float textTime;
	const float fadetimeout = 0.21f;
	private int textPhase;

	public void Show(string text)
	{
		Next (text);
	}

	public void Hide()
	{

	}

	public void Next(string text)
	{

		// Empty text skips straight to fading out.
		if (text.Length > 0) {
			uiText.text = text;
			SetTextPhase (0);
						} else {
							SetTextPhase (2);
					}
	}

	public void Skip()
	{
		if (textPhase == 1)
						SetTextPhase (2);
	}


	public bool Finished()
	{
		return textPhase > 2;
	}

	private void SetTextPhase(int phase)
	{
		textPhase = phase;
		switch (textPhase) {
		case 0:
			uiText.color = new Color (uiText.color.r, uiText.color.g, uiText.color.b, 0);
			uiText.DOFade(1,fadetimeout*2);
			textTime = fadetimeout*2;
			if(character)
			{
				if(characterIn)
					character.SetState(0);
					else
					character.SetState(1);
			}
            for(int i=0;i<bubles.Length;i++)
            {
                bubles[i].DOFade(1,fadetimeout);
            }
			break;
		case 1:

			textTime = timeout+fadetimeout;
			break;
		case 2:
			uiText.DOFade(0,fadetimeout);
			textTime = fadetimeout*3;
			for(int i=0;i<bubles.Length;i++)
            {
                bubles[i].DOFade(0,fadetimeout);
            }
			if(character&&characterOut){
					character.SetState(2);
			}
			break;
		}
	}

	void Update () 
	{
		if (textTime > 0)
		{
			textTime -= Time.deltaTime;
			if(textTime < 0)
			{
				SetTextPhase(textPhase+1);
			}
		}
	}
}
