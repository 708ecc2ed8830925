using UnityEngine;
using UnityEngine.UI;

namespace SBoCha
{
    /// <summary>
    /// A level cell of the level list: the level number in "lb_num" and the snapshot in "img_map".
    /// A click on the cell's Button selects the level it shows.
    /// </summary>
    public class MapGarde : MonoBehaviour
    {
        MapTemplate mMapTemplate;
        ED_1Param<MapTemplate> mOnSelect;
        Text lb_num;
        RawImage img_map;

        public MapTemplate SetEditMapTemplate
        {
            set
            {
                mMapTemplate = value;
                lb_num.text = value == null ? string.Empty : value.MapIndex.ToString();
            }
        }

        public Texture2D SetMapTexture
        {
            set
            {
                img_map.texture = value;
            }
        }

        /// <summary>Adds the cell to item, whose root holds the Button; temp may be null.</summary>
        public static MapGarde Create(MapTemplate temp, RectTransform item, ED_1Param<MapTemplate> onSelect)
        {
            MapGarde garde = item.gameObject.AddComponent<MapGarde>();
            garde.lb_num = WJUtils.FindComponent<Text>(item.gameObject, "lb_num");
            garde.img_map = WJUtils.FindComponent<RawImage>(item.gameObject, "img_map");
            garde.mOnSelect = onSelect;
            garde.SetEditMapTemplate = temp;
            item.GetComponent<Button>().onClick.AddListener(garde.OnClickSelect);
            return garde;
        }

        void OnClickSelect()
        {
            mOnSelect(mMapTemplate);
        }
    }
}
