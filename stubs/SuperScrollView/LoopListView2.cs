// Stand-in for the SuperScrollView asset's list view (LoopListView2, LoopListViewItem2). Every item
// from the first index to the count is shown (there is no viewport here): each row comes from the
// list's callback, which takes it from NewListViewItem, made from the item prefabs the list holds,
// under the ScrollRect's content (or the list itself), each named after its prefab and index;
// rows no longer shown are kept for reuse, hidden after the shown ones.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SuperScrollView
{
    public class LoopListViewItem2 : MonoBehaviour
    {
        internal string prefabName;
        public bool IsInitHandlerCalled { get; set; }
    }

    public class LoopListView2 : MonoBehaviour
    {
        /// <summary>The item prefabs (set by the scene), found by their names.</summary>
        public List<GameObject> ItemPrefabList = new List<GameObject>();

        readonly List<LoopListViewItem2> shown = new List<LoopListViewItem2>();
        readonly List<LoopListViewItem2> spare = new List<LoopListViewItem2>();
        Func<LoopListView2, int, LoopListViewItem2> onGetItemByIndex;
        int itemCount;
        int firstIndex;

        public void InitListView(int itemTotalCount, Func<LoopListView2, int, LoopListViewItem2> onGetItemByIndex, object initParam)
        {
            this.onGetItemByIndex = onGetItemByIndex;
            itemCount = itemTotalCount;
            Refresh();
        }

        public LoopListViewItem2 NewListViewItem(string itemPrefabName)
        {
            var item = spare.Find(i => i.prefabName == itemPrefabName);
            if (item != null)
            {
                spare.Remove(item);
            }
            else
            {
                var prefab = ItemPrefabList.Find(p => p != null && p.name == itemPrefabName);
                if (prefab == null)
                {
                    Debug.LogError("LoopListView2: no item prefab " + itemPrefabName);
                    return null;
                }
                var row = Instantiate(prefab, Content);
                item = row.GetComponent<LoopListViewItem2>();
                if (item == null) item = row.AddComponent<LoopListViewItem2>();
                item.prefabName = itemPrefabName;
            }
            item.transform.SetAsLastSibling();
            item.gameObject.SetActive(true);
            return item;
        }

        public void RefreshAllShownItemWithFirstIndex(int firstItemIndex)
        {
            firstIndex = firstItemIndex;
            Refresh();
        }

        public void SetListItemCount(int itemCount, bool resetPos)
        {
            this.itemCount = itemCount;
            if (resetPos) firstIndex = 0;
            Refresh();
        }

        Transform Content
        {
            get
            {
                var scroll = GetComponent<ScrollRect>();
                return scroll != null && scroll.content != null ? scroll.content : transform;
            }
        }

        void Refresh()
        {
            if (onGetItemByIndex == null) return;
            spare.AddRange(shown);
            shown.Clear();
            for (int i = Math.Max(firstIndex, 0); i < itemCount; i++)
            {
                var item = onGetItemByIndex(this, i);
                if (item == null) break;
                item.name = item.prefabName + i;
                shown.Add(item);
            }
            foreach (var item in spare)
            {
                item.gameObject.SetActive(false);
                item.transform.SetAsLastSibling();
            }
        }
    }
}
