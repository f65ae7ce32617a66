/*
 * Plays the title intro. The title fades in after half a second, the startup score begins, and the
 * title holds for 33 seconds before fading out over one second. Because OnEnter runs inside
 * SwitchState, the machine skips OnUpdate for these 36.5 seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
 
public class StartupPhase : State
{
	public Text TitleText;
    
    public override IEnumerator OnEnter()
	{
		TitleText.color = TitleText.color.Transparent();
		
		yield return new WaitForSeconds(.5f);

		yield return StartCoroutine(LerpUtility.LerpColor(TitleText, TitleText.color.Transparent(), TitleText.color.Opaque(), new Timer(2f, false), LerpUtility.HemiSpherical));
		
		ScoreGenerator.Instance.StartupScore();

		yield return new WaitForSeconds(33f);
		
		yield return StartCoroutine(LerpUtility.LerpColor(TitleText, TitleText.color.Opaque(), TitleText.color.Transparent(), new Timer(1f, false), LerpUtility.HemiSpherical));
	}
	
	public override void OnUpdate()
	{
		
	}
	
	public override IEnumerator OnExit()
	{
		yield break;
	}
}
