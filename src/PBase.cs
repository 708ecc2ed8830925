/*
 * Base MonoBehaviour that forwards Awake and OnDestroy to overridable hooks. On destroy it kills
 * all DOTween tweens and stops all 2D sound effects. In LateUpdate, releasing Escape sends the
 * GAME_CONTROL action. It also has helpers to show the ad at mAdPos or to hide ads.
 */
using UnityEngine ;
using DG.Tweening;

public class PBase:MonoBehaviour
{
    protected Common.AdsPosition mAdPos = Common.AdsPosition.Bottom;

    private void Awake()
    {
        SuperAwake();
    }

    private void Start()
    {

    }

	private void OnDestroy(){
		SuperDestroy();
	}

    protected virtual void SuperAwake()
    { }
    protected virtual void SuperDestroy()
    {
		// Passing false kills the tweens without completing them first.
		DOTween.KillAll(false);
		WJSound2D.StopAllEffect();
    }

	private void LateUpdate(){
		if (Input.GetKeyUp (KeyCode.Escape)) {
            WJUtils.CallAction_Void((int)ACTION_TYPE.GAME_CONTROL, string.Empty);
		}
	}

    /// <summary>
    /// Shows the ad only when none is visible, so repeated calls do not show it again.
    /// </summary>
    protected void OnBannerShow()
    {
        if (!WJUtils.IsAdsVisible())
        {
            ShowAds();
        }
    }

    protected void ShowAds()
    {
        Common.ShowAds(mAdPos);
    }

    protected void HideAds()
    {
        WJUtils.HideAds();
    }
}
