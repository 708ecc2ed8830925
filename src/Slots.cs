using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One digit of a counter, shown by the child Text "lb_digit". MoveTo rolls through the digits
/// between the shown one and the new one in gapTime; GoTo shows the new one at once.
/// </summary>
public class Slots : MonoBehaviour
{
    public float gapTime;

    Text lb_digit;
    int mFrom;
    int mTarget;
    int mCurrent;
    float mTime;

    void Awake()
    {
        lb_digit = transform.Find("lb_digit").GetComponent<Text>();
    }

    void Update()
    {
        if (mCurrent != mTarget)
        {
            mTime += Time.deltaTime;
            Show(Mathf.RoundToInt(Mathf.Lerp(mFrom, mTarget, mTime / gapTime)));
        }
    }

    public void GoTo(int digit)
    {
        mTarget = digit;
        Show(digit);
    }

    public void MoveTo(int digit)
    {
        mFrom = mCurrent;
        mTarget = digit;
        mTime = 0;
    }

    void Show(int digit)
    {
        mCurrent = digit;
        lb_digit.text = digit.ToString();
    }
}
