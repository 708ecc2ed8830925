/*
 * Each public Create overload goes through the private Create, which adds the component to an
 * existing row, stores the type, finds the label and hooks the row's Button. The overload then
 * stores its callback and sets the template through the matching setter. On a click, OnClickSelect
 * uses mType to choose which stored callback receives which stored template.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A row of the pen or text hint lists: the template's PrefabName in "lb_name". A click on the
/// row's Button selects the template it shows.
/// </summary>
public class EditListItem : MonoBehaviour
{
    public enum ItemType
    {
        Pen,
        Text,
    }

    /// <summary>
    /// Must agree with the Create overload used: OnClickSelect calls only the callback for this
    /// type, and the other callback is never set.
    /// </summary>
    ItemType mType;
    PenTemplate mPenTemplate;
    EditStringTemplate mEditStringTemplate;
    ED_1Param<PenTemplate> mOnSelectPen;
    ED_1Param<EditStringTemplate> mOnSelectText;
    Text lb_name;

    public PenTemplate SetPenTemplate
    {
        set
        {
            mPenTemplate = value;
            // A null template blanks the label.
            lb_name.text = value == null ? string.Empty : value.PrefabName;
        }
    }

    public EditStringTemplate SetEditStringTemplate
    {
        set
        {
            mEditStringTemplate = value;
            lb_name.text = value == null ? string.Empty : value.PrefabName;
        }
    }

    #region -- 创建 --
    public static EditListItem Create(PenTemplate temp, RectTransform item, ED_1Param<PenTemplate> onSelect, ItemType type)
    {
        EditListItem listItem = Create(item, type);
        listItem.mOnSelectPen = onSelect;
        // The setter writes to lb_name, so it must run after the private Create has found the
        // label.
        listItem.SetPenTemplate = temp;
        return listItem;
    }

    public static EditListItem Create(EditStringTemplate temp, RectTransform item, ED_1Param<EditStringTemplate> onSelect, ItemType type)
    {
        EditListItem listItem = Create(item, type);
        listItem.mOnSelectText = onSelect;
        listItem.SetEditStringTemplate = temp;
        return listItem;
    }

    /// <summary>Adds the row to item, whose root holds the Button.</summary>
    static EditListItem Create(RectTransform item, ItemType type)
    {
        EditListItem listItem = item.gameObject.AddComponent<EditListItem>();
        listItem.mType = type;
        listItem.lb_name = WJUtils.FindComponent<Text>(item.gameObject, "lb_name");
        // The row's root must already carry a Button, since it is looked up here, not added.
        item.GetComponent<Button>().onClick.AddListener(listItem.OnClickSelect);
        return listItem;
    }
    #endregion

    void OnClickSelect()
    {
        if (mType == ItemType.Pen)
            mOnSelectPen(mPenTemplate);
        else
            mOnSelectText(mEditStringTemplate);
    }
}
