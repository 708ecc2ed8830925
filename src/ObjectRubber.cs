using UnityEngine;
using LitJson;

/// <summary>
/// Rubber band rebuilt from JSON: a straight band between two ends on the line's local x axis,
/// with a springy collider along it.
/// </summary>
public class ObjectRubber : EffectWidget
{
    public JsonData Json_LineData;

    LineRenderer uLineRenderer;
    RectTransform rLineRenderer;

    protected override void SuperOnAwake()
    {
        base.SuperOnAwake();
        uLineRenderer = WJUtils.FindComponent<LineRenderer>(gameObject, "Line");
        rLineRenderer = WJUtils.FindComponent<RectTransform>(gameObject, "Line");
    }

    protected override void SuperOnStart()
    {
        base.SuperOnStart();
        InitData();
    }

    /// <summary>
    /// Reads what EditRubber.ToJson writes; "start" and "end" are the two ends, "x|y".
    /// </summary>
    void InitData()
    {
        string[] linepos = Json_LineData["linepos"].ToString().Split('|');
        float rotate = float.Parse(Json_LineData["rotate"].ToString());
        string[] startPos = Json_LineData["start"].ToString().Split('|');
        string[] endPos = Json_LineData["end"].ToString().Split('|');
        Vector3 start = new Vector2(float.Parse(startPos[0]), float.Parse(startPos[1]));
        Vector3 end = new Vector2(float.Parse(endPos[0]), float.Parse(endPos[1]));

        uLineRenderer.positionCount = 2;
        uLineRenderer.SetPositions(new Vector3[] { start, end });
        rLineRenderer.anchoredPosition = new Vector2(float.Parse(linepos[0]), float.Parse(linepos[1]));

        // Every segment collider bounces what hits it, as the Spring solids do.
        PhysicsMaterial2D sSpring = Resources.Load<PhysicsMaterial2D>("PhysicsMaterial2D/Spring");
        foreach (Collider2D collider in LineTool.TrajectoryCreateCollider(uLineRenderer, uLineRenderer.transform, uLineRenderer.widthMultiplier, 1, false))
        {
            collider.sharedMaterial = sSpring;
        }
        rLineRenderer.localEulerAngles = new Vector3(0, 0, rotate);

        uLineRenderer.material = new Material(Shader.Find("UI/Unlit/Detail"));
        uLineRenderer.material.mainTexture = UGUITexture.GetLineTexture(Json_LineData["texture"].ToString());
        // Tiled once per line width, as in EditRubber.
        uLineRenderer.material.mainTextureScale = new Vector2(Vector3.Distance(start, end) / uLineRenderer.widthMultiplier, 1f);
    }
}
