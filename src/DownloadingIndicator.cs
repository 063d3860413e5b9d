/*
 * Shows a looping dot animation while online high scores are downloading. Start waits two seconds,
 * then DownloadingCheck polls every two seconds and starts the clip when a download begins.
 * FinishedAnim restarts the clip each time it completes, until a poll clears downloading.
 */
using UnityEngine;
using System.Collections;

public class DownloadingIndicator : MonoBehaviour 
{
	tk2dAnimatedSprite animSprite;
	private bool downloading;
	// Use this for initialization
	IEnumerator Start () 
	{
		animSprite = this.gameObject.GetComponent<tk2dAnimatedSprite>();
		yield return new WaitForSeconds(2);
		StartCoroutine("DownloadingCheck");
	}
	
	void FinishedAnim(tk2dAnimatedSprite sprite, int clipId)
	{
		if(downloading)
		{
			animSprite.Play("LoadingDot");
			animSprite.animationCompleteDelegate = FinishedAnim;
		}
	}
	
	private IEnumerator DownloadingCheck()
	{
		while(true)
		{
			if(GameInfo.Instance.OnlineScores())
			{
				// The IsPlaying check keeps a clip that is still running from being restarted.
				if(!downloading && GameInfo.Instance.highScoreInterface.IsDownloading() && !animSprite.IsPlaying("LoadingDot"))
				{
					animSprite.Play("LoadingDot");
					animSprite.animationCompleteDelegate = FinishedAnim;
				}
				downloading = GameInfo.Instance.highScoreInterface.IsDownloading();
			}
			else
			{
				// With online scores off, the current clip plays to its end and FinishedAnim does
				// not restart it.
				downloading = false;
			}
			yield return new WaitForSeconds(2);
		}
	}
	
	void OnDisable ()
	{
		StopAllCoroutines();
	}
}
