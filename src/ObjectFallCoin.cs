/*
 * Runs a coin dispenser. InitData reads position, rotation and coin count, reports the count
 * through Callback and shows it on three digit reels without animation. StartEffect rotates the
 * rocker for one second; on completion the bottom colliders are turned off and one coin is spawned
 * every CoinGapTime through Invoke, with the count lowered and the reels rolled each time.
 * Meanwhile the coin strip slides down over CoinCount times CoinGapTime seconds after a one-second
 * delay. When the count reaches zero, Update runs a countdown that reports the last seconds to
 * LevelUI.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using LitJson;

public class ObjectFallCoin : EffectWidget
{
    /// <summary>
    /// Receives the coin count once, during InitData, before the reels are set up.
    /// </summary>
    public ED_Void_I Callback;

    const float CoinGapTime = 0.1f;
    int CoinCount;

    public JsonData Json_LineData;

    public RectTransform ObjIcon;

    Slots slots1;
    Slots slots2;
    Slots slots3;

    Transform coins;
    Transform coinsend;

    /// <summary>
    /// Set in InitData to CoinCount times 0.1, e.g. 30 coins give 3 s, matching the time the spawn
    /// chain takes; both start after the 1 s rocker motion.
    /// </summary>
    float coinMoveTime;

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
    }

    public void InitData()
    {
        string[] pos = Json_LineData["pos"].ToString().Split('|');
        float rotate = float.Parse(Json_LineData["rotate"].ToString());
        CoinCount = int.Parse(Json_LineData["CoinCount"].ToString());

        if (Callback != null)
        {
            Callback(CoinCount);
        }

        slots1 = transform.Find("ObjIcon/number1").GetComponent<Slots>();
        slots1.gapTime = CoinGapTime;
        slots2 = transform.Find("ObjIcon/number2").GetComponent<Slots>();
        slots2.gapTime = CoinGapTime;
        slots3 = transform.Find("ObjIcon/number3").GetComponent<Slots>();
        slots3.gapTime = CoinGapTime;

        ShowCoinNumber(false);

        ObjIcon.anchoredPosition = new Vector2(float.Parse(pos[0]), float.Parse(pos[1]));
        ObjIcon.localEulerAngles = new Vector3(0, 0, rotate);

        coins = transform.Find("ObjIcon/mask/coins");
        coinsend = transform.Find("ObjIcon/mask/coinsend");

        coinMoveTime = CoinCount * CoinGapTime;
    }

    public void StartEffect()
    {
        Common.PlaySoundEffect("SFX:rocker");

        Transform rocker = transform.Find("ObjIcon/rocker");
        Transform rockerend = transform.Find("ObjIcon/rockerend");

        // onComplete is assigned, not added, so it replaces any completion handler this tween
        // already had.
        rocker.DORotate(rockerend.rotation.eulerAngles, 1)
            .onComplete = StartEffectFinish;

        coins.DOLocalMoveY(coinsend.localPosition.y, coinMoveTime).SetDelay(1);
    }

    void StartCreateCoin()
    {
        // Ends the spawn chain: the countdown starts at 5 and Update lowers it once per second.
        if (CoinCount == 0)
        {
            StartCountDownLastTime = 5;
            IsStartCountDown = true;
            return;
        }

        ObjectCoin.Create(this, ObjIcon);
        CoinCount--;
        ShowCoinNumber(true);
        // Invoke finds the method by name, so renaming StartCreateCoin stops the chain without a
        // compile error.
        Invoke("StartCreateCoin", CoinGapTime);
    }

    void ShowCoinNumber(bool PlayEffect)
    {
        // Splits the count into hundreds, tens and ones: 157 gives 1, 5, 7 and 7 gives 0, 0, 7.
        // MoveTo rolls the reels, GoTo sets them at once.
        int num1 = CoinCount > 99 ? CoinCount / 100 : 0;
        int num2 = CoinCount > 9 ? CoinCount % 100 / 10 : 0;
        int num3 = CoinCount % 10;

        if (PlayEffect)
        {
            slots1.MoveTo(num1);
            slots2.MoveTo(num2);
            slots3.MoveTo(num3);
        }
        else
        {
            slots1.GoTo(num1);
            slots2.GoTo(num2);
            slots3.GoTo(num3);
        }
    }

    void StartEffectFinish()
    {
        transform.Find("ObjIcon/bottom/collider1").gameObject.SetActive(false);
        transform.Find("ObjIcon/bottom/collider2").gameObject.SetActive(false);
        transform.Find("ObjIcon/bottom/collider3").gameObject.SetActive(false);

        StartCreateCoin();
    }

    bool IsStartCountDown;

    float StartCountDownTime;
    float StartCountDownLastTime;

    void Update()
    {
        if (!IsStartCountDown) return;

        StartCountDownTime += Time.deltaTime;

        // Subtracts one second instead of zeroing, so leftover frame time carries into the next
        // second. Starting from 5, the first value passed to CutDown is 3, and each later second
        // passes the next lower value while the flag stays set.
        if (StartCountDownTime >= 1)
        {
            StartCountDownTime = StartCountDownTime - 1;
            StartCountDownLastTime -= 1;

            //倒数三秒
            if (StartCountDownLastTime <= 3 && LevelUI.Inst != null)
            {
                LevelUI.Inst.CutDown((int)StartCountDownLastTime);
            }
        }
    }
}
