using UnityEngine;

/// <summary>
/// The level screen. The editor has none, so Inst stays null there.
/// </summary>
public class LevelUI : EffectWidget
{
    public static LevelUI Inst { get; private set; }

    public bool mIsPigDead;
    public int mCountDown;
    public int mCoinCount;

    protected override void SuperOnAwake()
    {
        base.SuperOnAwake();
        Inst = this;
    }

    public void PigDead()
    {
        mIsPigDead = true;
        Debug.Log("Pig dead");
    }

    public void CutDown(int secondsLeft)
    {
        mCountDown = secondsLeft;
        Debug.Log("Countdown " + secondsLeft);
    }

    public void CoinJoinPig()
    {
        mCoinCount++;
        Debug.Log("Coins in the pig: " + mCoinCount);
    }
}
