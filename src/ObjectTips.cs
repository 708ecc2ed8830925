/*
 * Draws a polyline from the JSON "vec" points as copies of the template image "line". Each copy is
 * stretched between two points, rotated along its segment and given a box collider of the same
 * size. When "loop" is 1, a closing segment is added. CloseAssistDrawLine later disables all of
 * those colliders.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ObjectTips : EffectWidget       //真实线条
{
    public JsonData Json_LineData;
    Image mSp_Line;
    /// <summary>
    /// Public list of the parsed points, filled only by InitData.
    /// </summary>
    public List<Vector2> lis_Position = new List<Vector2>();
    List<BoxCollider2D> lis_BoxCollider2D = new List<BoxCollider2D>();

    protected override void SuperOnAwake()
    {
        base.SuperOnAwake();
        mSp_Line = WJUtils.FindComponent<Image>(gameObject, "line");
    }

    protected override void SuperOnStart()
    {
        base.SuperOnStart();
        InitData();
    }

    void InitData()
    {
        string[] linepos = Json_LineData["linepos"].ToString().Split('|');
        bool mIsloop = int.Parse(Json_LineData["loop"].ToString()) == 1;

        string[] vec = Json_LineData["vec"].ToString().Split('|');
        // Numbers are read in pairs as in ObjectSolid, so an odd trailing number is dropped.
        for (int i = 0; i < vec.Length - 1; i++)
        {
            float fX = float.Parse(vec[i]);
            i++;
            float fY = float.Parse(vec[i]);
            lis_Position.Add(new Vector2(fX, fY));
        }

        Vector2 mPos = Vector2.zero;
        for (int i = 0; i < lis_Position.Count; i++)
        {
            if (i == 0)
            {
                mPos = lis_Position[0];
            }
            else
            {
                CreateImage(mPos, lis_Position[i]);
                mPos = lis_Position[i];
                if (i == lis_Position.Count - 1 && mIsloop)
                    CreateImage(lis_Position[i], lis_Position[0]);
            }
        }

        mSp_Line.rectTransform.anchoredPosition = new Vector2(float.Parse(linepos[0]), float.Parse(linepos[1]));
    }

    void CreateImage(Vector2 mPosA, Vector2 mPosB)
    {
        // Each copy keeps the template's components, so the template must carry the BoxCollider2D
        // fetched below.
        Image mImage = Instantiate(mSp_Line, transform);
        mImage.gameObject.SetActive(true);
        float mDistance = Vector2.Distance(mPosA, mPosB);
        // Width is the segment length and height is the sprite's texture height. For (0,0) to
        // (30,40), the width is 50, the centre is (15,20), and the angle is measured from the x
        // axis to the segment's direction.
        mImage.rectTransform.sizeDelta = new Vector2(mDistance, mImage.sprite.textureRect.height);
        BoxCollider2D mBoxCollider2D = mImage.gameObject.GetComponent<BoxCollider2D>();
        mBoxCollider2D.size = mImage.rectTransform.sizeDelta;
        mImage.rectTransform.anchoredPosition = (mPosB + mPosA) * 0.5f;

        mImage.rectTransform.localEulerAngles = new Vector3(0, 0, WJUtils.CalcIncludedAngle(new Vector2(1, 0), (mPosB - mPosA).normalized));
        lis_BoxCollider2D.Add(mBoxCollider2D);
    }

    public void CloseAssistDrawLine()
    {
        for (int i = 0; i < lis_BoxCollider2D.Count; i++)
        {
            lis_BoxCollider2D[i].enabled = false;
        }
    }
}
