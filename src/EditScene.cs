/*
 * On scene load, instantiates the Edit_MapLis panel and a hidden Adaptive object under the Canvas
 * and gives each a fixed name.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class EditScene : MonoBehaviour
{
    // Use this for initialization
    void Awake()
    {
        GameObject mapLis = Common.InstantiateDump("UI/Prefab/Edit/Edit_MapLis", GameObject.Find("Canvas"));
        mapLis.name = "Edit_MapLis";
        GameObject adaptive = Common.InstantiateDump("UI/Prefab/Edit/Adaptive", GameObject.Find("Canvas"));
        adaptive.name = "Adaptive";
        adaptive.gameObject.SetActive(false);
    }
}
