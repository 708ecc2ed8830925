/*
 * Shows one line image from a JSON record: the sprite named by "texture" is loaded from
 * UI/Texture/Line, then rotated, sized and placed from "rotate", "size" and "linepos".
 */
using System;
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ObjectTipsArc : EffectWidget
{
    public JsonData Json_LineData;
    Image mIcon_image;

    protected override void SuperOnAwake()
    {
        base.SuperOnAwake();
        mIcon_image = WJUtils.FindComponent<Image>(gameObject, "Icon_image");
    }

    protected override void SuperOnStart()
    {
        base.SuperOnStart();

        InitData();
    }

    public void InitData()
    {
        string sTextureName = Json_LineData["texture"].ToString();
        string[] linepos = Json_LineData["linepos"].ToString().Split('|');
        string[] size = Json_LineData["size"].ToString().Split('|');

        float mRotate = float.Parse(Json_LineData["rotate"].ToString());

        mIcon_image.sprite = Resources.Load<Sprite>("UI/Texture/Line/" + sTextureName);
        mIcon_image.rectTransform.localEulerAngles = new Vector3(0, 0, mRotate);
        // The size goes into sizeDelta, so the image keeps scale 1 and the numbers are its width
        // and height.
        mIcon_image.rectTransform.sizeDelta = new Vector2(float.Parse(size[0]), float.Parse(size[1]));
        mIcon_image.rectTransform.anchoredPosition = new Vector2(float.Parse(linepos[0]), float.Parse(linepos[1]));
    }
}
