using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A virtual vertical list on the content of a scroll view; its parent is the viewport. It makes
/// only as many items as fit in the viewport, plus one, lays them out top-down and rebinds them
/// through ED_UpdateItem(modelIndex, dataIndex) as the content scrolls. With groupItemCount, every
/// group of that many items has a title above it; titles are made once per group.
/// </summary>
public class ListScrollRect : MonoBehaviour
{
    public event ED_2Param<int, int> ED_UpdateItem;

    ED_ItemCreate mItemCreate;
    ED_GroupCreate mGroupCreate;
    int mGroupItemCount;
    int mCount;
    float mItemHeight;
    float mGroupHeight;
    float mShowY;

    RectTransform mContent;
    List<RectTransform> mLis_Item = new List<RectTransform>();
    List<RectTransform> mLis_Group = new List<RectTransform>();

    #region -- 条目 --
    /// <summary>
    /// Sets the number of data items. The factories are kept, so a call with the count alone
    /// recounts with those given before.
    /// </summary>
    public void ListViewTranCount(int count, ED_ItemCreate item = null, int groupItemCount = 0, ED_GroupCreate group = null)
    {
        mContent = (RectTransform)transform;
        if (item != null)
        {
            mItemCreate = item;
            mGroupItemCount = groupItemCount;
            mGroupCreate = group;
        }
        mCount = count;

        // The first item gives the item height, which sets how many fit in the viewport.
        RectTransform viewport = (RectTransform)transform.parent;
        while (mLis_Item.Count < mCount && (mLis_Item.Count == 0 || mLis_Item.Count < Mathf.CeilToInt(viewport.rect.height / mItemHeight) + 1))
        {
            RectTransform tran = (RectTransform)mItemCreate(mLis_Item.Count, mLis_Item.Count);
            mItemHeight = tran.rect.height;
            mLis_Item.Add(tran);
        }

        int groupCount = mGroupItemCount > 0 ? (mCount + mGroupItemCount - 1) / mGroupItemCount : 0;
        while (mLis_Group.Count < groupCount)
        {
            RectTransform tran = (RectTransform)mGroupCreate(mLis_Group.Count);
            tran.SetParent(transform, false);
            tran.gameObject.SetActive(true);
            mGroupHeight = tran.rect.height;
            mLis_Group.Add(tran);
        }

        // The top edge stays where it is while the height changes.
        float top = mContent.anchoredPosition.y + mContent.rect.yMax;
        mContent.sizeDelta = new Vector2(mContent.sizeDelta.x, mCount * mItemHeight + groupCount * mGroupHeight);
        mContent.anchoredPosition = new Vector2(mContent.anchoredPosition.x, top - mContent.rect.yMax);
        UpdateShow();
    }

    /// <summary>
    /// Places the items on the data indexes seen at the current scroll and rebinds them; data
    /// index d is always shown by model d % model count.
    /// </summary>
    public void UpdateShow()
    {
        mShowY = mContent.anchoredPosition.y;
        // How far the viewport's top edge is below the content's top edge.
        float scroll = mContent.anchoredPosition.y + mContent.rect.yMax - ((RectTransform)transform.parent).rect.yMax;
        int first;
        if (mGroupItemCount > 0)
        {
            float block = mGroupHeight + mGroupItemCount * mItemHeight;
            int group = Mathf.FloorToInt(scroll / block);
            first = group * mGroupItemCount + Mathf.Max(0, Mathf.FloorToInt((scroll - group * block - mGroupHeight) / mItemHeight));
        }
        else
        {
            first = Mathf.FloorToInt(scroll / mItemHeight);
        }
        first = Mathf.Clamp(first, 0, mCount - mLis_Item.Count);

        for (int a = first; a < first + mLis_Item.Count; a++)
        {
            int model = a % mLis_Item.Count;
            mLis_Item[model].anchoredPosition = GetAnchoredPositionByDataIndex(a);
            if (ED_UpdateItem != null)
                ED_UpdateItem(model, a);
        }
        for (int a = 0; a < mLis_Group.Count; a++)
        {
            mLis_Group[a].anchoredPosition = new Vector2(0, mContent.rect.yMax - a * (mGroupHeight + mGroupItemCount * mItemHeight) - mGroupHeight * 0.5f);
        }
    }
    #endregion

    #region -- 位置 --
    /// <summary>The anchoredPosition of the item showing dataIndex.</summary>
    public Vector2 GetAnchoredPositionByDataIndex(int dataIndex)
    {
        float offset = dataIndex * mItemHeight;
        if (mGroupItemCount > 0)
        {
            offset += (dataIndex / mGroupItemCount + 1) * mGroupHeight;
        }
        return new Vector2(0, mContent.rect.yMax - offset - mItemHeight * 0.5f);
    }

    void Update()
    {
        if (mContent != null && mContent.anchoredPosition.y != mShowY)
        {
            UpdateShow();
        }
    }
    #endregion
}
