/*
 * Sizes and places an Image child named Icon_image from Json_LineData, where "size" and "linepos"
 * each hold an "x|y" pair, e.g. "64|64" for the size. The image is found in SuperOnAwake, so it
 * exists when SuperOnStart applies the data.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using LitJson;

public class ObjectImage : EffectWidget
{
    public JsonData Json_LineData;

    Image Icon_image;

    protected override void SuperOnAwake()
    {
        base.SuperOnAwake();
        Icon_image = WJUtils.FindComponent<Image>(gameObject, "Icon_image");
    }

    protected override void SuperOnStart()
    {
        base.SuperOnStart();
        InitData();
    }

    void InitData()
    {
        string textureName = Json_LineData["texture"].ToString();
        string[] pos = Json_LineData["linepos"].ToString().Split('|');

        string[] size = Json_LineData["size"].ToString().Split('|');

        Icon_image.rectTransform.sizeDelta = new Vector2(float.Parse(size[0]), float.Parse(size[1]));

        Icon_image.rectTransform.anchoredPosition = new Vector2(float.Parse(pos[0]), float.Parse(pos[1]));
    }
}
