/*
 * Helpers for dropdown option lists built from SelectListItem. Several methods add an "all" entry,
 * marked by the sentinel Value -1024 and the text "全部", at the front or the back of a list. Others
 * mark which item is selected or build an item list from an enum's texts through
 * EnumHelper.GetTexts. All of them modify the given list in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRINELIO.Common
{
	/// <summary>
	/// Adds a selection flag to the Value/Text pair inherited from ValueText.
	/// </summary>
	public class SelectListItem: ValueText
    {
        /// <summary>
        /// 选中
        /// </summary>
        public bool Selected { get; set; }
    }

    /// <summary>
    /// Option with an integer value plus an Attach list of nested SelectListItem entries.
    /// </summary>
    public class SelectListOption
    {
        public int Value { get; set; }

        public string Text { get; set; }

        public bool Selected { get; set; }

	    public List<SelectListItem> Attach { get; set; }
		
	
	}
    /// <summary>
    /// SelectList扩展方法
    /// </summary>
    public static class SelectListExtensions
    {
        public static void AddAll(this List<SelectListItem> selectList)
        {
            SelectListItem all = null;               
            if (selectList == null)
                selectList = new List<SelectListItem>();
            // Guard against duplicates: the sentinel is inserted only if no item already carries
            // Value -1024.
            if (!selectList.Exists(m => m.Value == -1024))
            {
                all = new SelectListItem { Value = -1024, Text = "全部" };
                // The "all" entry is pre-selected only when no other item is. For example, [{Value
                // 1, Selected}] gets an unselected "全部" at index 0.
                if (!selectList.Exists(m => m.Selected))
                    all.Selected = true;
                selectList.Insert(0, all);
            }
        }
        /// <summary>
        /// Unlike AddAll, it has no duplicate check and no selection logic, and a null list throws
        /// on Insert.
        /// </summary>
        public static void AddAll_Version_110(this List<SelectListItem> selectList)
        {
            selectList.Insert(0, new SelectListItem() { Value = -1024, Text = "全部" });
        }
        /// <summary>
        /// 不选择的 全部
        /// </summary>
        public static void AddNoSelectAll(this List<SelectListItem> selectList)
        {
            SelectListItem all = null;
            if (selectList == null)
                selectList = new List<SelectListItem>();
            if (!selectList.Exists(m => m.Value == -1024))
            {
                all = new SelectListItem { Value = -1024, Text = "全部" };
                selectList.Insert(0, all);
            }
        }
        /// <summary>
        /// Appends the sentinel at the end, but only to a non-empty list, and without a duplicate
        /// check.
        /// </summary>
        public static void AddAllOfBack(this List<SelectListItem> selectList)
        {
            if (selectList != null && selectList.Count > 0)
            {
                selectList.Insert(selectList.Count, new SelectListItem { Value = -1024, Text = "全部" });
            }
        }
        public static void SetSelected(this List<SelectListItem> selectList, int selectedValue = 0)
        {
            if (selectList != null && selectList.Count > 0)
            {
                // Every item's flag is overwritten. With the default selectedValue 0 and no item
                // of Value 0, the list ends up with nothing selected.
                selectList.ForEach(m => m.Selected = m.Value == selectedValue);
            }
        }
        public static void SetSelected_Version_110(this List<SelectListItem> selectList, int selectedValue = 0)
        {
            if (selectList != null && selectList.Count > 0)
            {
                // Only sets a flag and never clears existing ones, so earlier selections remain.
                // If no item matches, the first item is selected; for example, selecting 7 in
                // [{-1024},{1}] marks the -1024 entry.
                var obj = selectList.FirstOrDefault(m => m.Value == selectedValue);
                if (obj == null)
                    selectList[0].Selected = true;
                else
                    selectList.FirstOrDefault(m => m.Value == selectedValue).Selected = true;
            }
        }
        ///<summary>
        ///获取基础信息扩展方法
        ///T是否是枚举值,必须显示指定显示的Int值:0,1,2,3
        ///否则Excel标签会计算呈一  二  三  四  五
        ///导致界面无法显示
        ///建议在枚举列加上[Range(1, 4)]
        ///</summary>
        public static List<SelectListItem> GetBasicInfoList<T>() where T : struct
        {
            List<SelectListItem> itemList = new List<SelectListItem>();
            // Each entry's Key becomes the item text, and its Value goes through Convert.ToInt32,
            // which throws if the value cannot be converted to an int.
            var dic = EnumHelper.GetTexts<T>();
            foreach (var item in dic)
            {
                itemList.Add
                (new SelectListItem
                {
                    Value = Convert.ToInt32(item.Value),
                    Text = item.Key
                });
            }
            return itemList;
        }
        /// <summary>
        /// Same conversion as GetBasicInfoList, but the list is typed as ValueText while its
        /// elements are still SelectListItem instances with Selected left false.
        /// </summary>
        public static List<ValueText> GetList<T>() where T : struct
        {
            List<ValueText> itemList = new List<ValueText>();
            var dic = EnumHelper.GetTexts<T>();
            foreach (var item in dic)
            {
                itemList.Add
                (new SelectListItem
                {
                    Value = Convert.ToInt32(item.Value),
                    Text = item.Key
                });
            }
            return itemList;
        }
    }
}
