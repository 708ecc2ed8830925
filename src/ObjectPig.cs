/*
 * Drives a piggy bank's Spine animation and coin counter. While idle, Update runs two timers:
 * after 5 s it plays Slightly01 once, and after 10 s without DoOp it loops Slightly02, which DoOp
 * ends by playing Slightly03 once. Coins enter through PigDestroyCoin, a trigger on a child
 * object, which calls InCoins, removes the coin and notifies LevelUI. The win and lose2 clips lock
 * the animation, and IsStop stops coin animations after Win or Lost.
 */
using System;
using UnityEngine;
using Spine.Unity;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using LitJson;
using Spine;

class ObjectPig : EffectWidget
{
    const string ani_idle = "idle";

    const string ani_Free1 = "Slightly01";
    const float ToFree1Time = 5;
    float nowIdleTime;

    const string ani_Free2_1 = "Slightly02";
    const float ToFree2Time = 10;
    float nowNoOpTime;

    const string ani_Free2_2 = "Slightly03";

    const string ani_incoin = "incoins";
    const string ani_lost = "lose";
    const string ani_lostLoop = "lose2";
    const string ani_win = "win";

    /// <summary>
    /// Tracks the playing clip; ChangeAni and Update both test it.
    /// </summary>
    string NowAni = ani_idle;

    public JsonData Json_LineData;

    public RectTransform ObjIcon;

    SkeletonAnimation animation;

    protected override void SuperOnAwake()
    {
        base.SuperOnAwake();
        InitUI();
    }

    protected override void SuperOnStart()
    {
        base.SuperOnStart();
        InitData();
    }

    void InitUI()
    {
        ObjIcon = WJUtils.FindComponent<RectTransform>(gameObject, "ObjIcon");

        transform.Find("ObjIcon/coins/destroy").gameObject.AddComponent<PigDestroyCoin>().pig = this;

        animation = transform.Find("ObjIcon/piggy").GetComponent<SkeletonAnimation>();
    }

    /// <summary>
    /// Set by Win and Lost; InCoins still counts coins afterward but skips the animation.
    /// </summary>
    bool IsStop;

    Text coinNum;
    int getCoin;
    int totalCoin;
    public void SetTotalCoin(int coin)
    {
        // The target is 60% of the given count, truncated: 25 gives 15. This must run before
        // InCoins, which writes to coinNum.
        totalCoin = (int)(coin * 0.6f);

        coinNum = transform.Find("ObjIcon/coinNum").GetComponent<Text>();
        coinNum.text = "0/" + totalCoin;
    }

    public void InitData()
    {
        string[] pos = Json_LineData["pos"].ToString().Split('|');
        float rotate = float.Parse(Json_LineData["rotate"].ToString());

        ObjIcon.anchoredPosition = new Vector2(float.Parse(pos[0]), float.Parse(pos[1]));
        ObjIcon.localEulerAngles = new Vector3(0, 0, rotate);
    }

    public void OpenRigidbody()
    {
        Rigidbody2D rigidbody2d = ObjIcon.gameObject.GetComponent<Rigidbody2D>();
        // Requires a Rigidbody2D on ObjIcon.
        rigidbody2d.bodyType = RigidbodyType2D.Dynamic;
    }

    void Update()
    {
        // Both timers advance only while idle; a one-shot clip pauses them until it completes and
        // returns to idle.
        if (NowAni == ani_idle)
        {
            nowIdleTime += Time.deltaTime;

            if (nowIdleTime >= ToFree1Time)
            {
                nowIdleTime = 0;
                ChangeAni(ani_Free1, false);
            }

            nowNoOpTime += Time.deltaTime;

            if (nowNoOpTime >= ToFree2Time)
            {
                nowNoOpTime = 0;
                ChangeAni(ani_Free2_1);
            }
        }
    }

    void ResetAllFreeTime()
    {
        nowIdleTime = 0;
        nowNoOpTime = 0;
    }

    /// <summary>
    /// Ignores a request for the clip already playing and any change once win or lose2 has started.
    /// One-shot clips chain to the next clip through their Complete callback.
    /// </summary>
    void ChangeAni(string ani, bool IsLoop = true, string EndAni = "", bool EndAniIsLoop = true)
    {
        if (NowAni == ani || NowAni == ani_win || NowAni == ani_lostLoop) return;

        NowAni = ani;

        if (!IsLoop)
        {
            // A one-shot animation returns to idle when it completes, unless a locked state
            // blocks it. With EndAni set, EndAni follows instead, so Lost shows the loss clip,
            // then the loss loop.
            animation.AnimationState.SetAnimation(0, NowAni, false).Complete += delegate (TrackEntry entry1)
            {
                if (EndAni != string.Empty)
                {
                    ChangeAni(EndAni, EndAniIsLoop);
                }
                else
                {
                    ChangeAni(ani_idle);
                }
            };
        }
        else
        {
            animation.AnimationState.SetAnimation(0, NowAni, true);
        }
    }

    public void DoOp()
    {
        // Any operation restarts the 10 s no-op timer.
        nowNoOpTime = 0;

        if (NowAni == ani_Free2_1)
        {
            ChangeAni(ani_Free2_2, false);
        }
    }

    public void InCoins()
    {
        // Counts before the IsStop check, so the displayed total keeps rising after a win or loss.
        getCoin++;
        coinNum.text = getCoin + "/" + totalCoin;

        Common.PlaySoundEffect("SFX:coinin");

        if (IsStop) return;

        ResetAllFreeTime();
        ChangeAni(ani_incoin, false);
    }

    public void Lost()
    {
        // lose plays once, then lose2 loops; because lose2 is a locked state, nothing later
        // replaces it.
        ChangeAni(ani_lost, false, ani_lostLoop);
        IsStop = true;
    }

    public void Win()
    {
        transform.Find("ObjIcon/huoxing2").gameObject.SetActive(true);

        Common.PlaySoundEffect("SFX:fullcoin");

        // win loops and locks the animation.
        ChangeAni(ani_win);
        IsStop = true;
    }
}

class PigDestroyCoin : MonoBehaviour
{
    public ObjectPig pig;
    void OnTriggerEnter2D(Collider2D other)
    {
        ColliderMessage msg = other.gameObject.GetComponent<ColliderMessage>();
        if (msg != null)
        {
            // Only Coin colliders count; the coin's parent object is destroyed, so the whole
            // parent object goes, not just the collider.
            if (msg.mColliderType == ColliderMessage.ColliderType.Coin)
            {
                pig.InCoins();

                Destroy(msg.transform.parent.gameObject);

                if (LevelUI.Inst != null) LevelUI.Inst.CoinJoinPig();
            }
        }
    }
}
