/*
 * Keeps one page of a container visible to match the active toggle of a toggle group. Awake caches
 * the container's children once. Update runs every frame: it finds the first active toggle, shows
 * only the page whose sibling index equals that toggle's sibling index, and sets each page's
 * CustomTab Active flag to match. OpenCustomTab switches toggles from code, and the page follows
 * on the next Update.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

namespace CaltaTix.Legion.UI
{
    public class TabPanel : MonoBehaviour
    {

        public GameObject _pagesContainer;
        public ToggleGroup _toggleGroup;

        /// <summary>
        /// Filled only in Awake, so children added to the container later are never shown or hidden
        /// by this panel.
        /// </summary>
        private Transform[] _pages;

        private void Awake()
        {
            var trans = _pagesContainer.transform;

            var count = trans.childCount;
            _pages = new Transform[count];

            for (int i = 0; i < count; i++)
            {
                _pages[i] = trans.GetChild(i);
            }
        }

        // Update is called once per frame
        private void Update()
        {
            // Needs at least one active toggle, because First throws InvalidOperationException
            // when the group has none.
            var activeToggle = _toggleGroup.ActiveToggles().First().gameObject;
            var index = activeToggle.transform.GetSiblingIndex();

            for (int i = 0; i < _pages.Length; i++)
            {
                var pageTransform = _pages[i];

                // Toggles and pages are paired by position: the toggle at sibling index 2 shows
                // the container's third child.
                var active = (index == pageTransform.GetSiblingIndex());

                pageTransform.gameObject.SetActive(active);

                CustomTab tab = pageTransform.GetComponent<CustomTab>();

                if(tab != null)
                {
                    tab.Active = active;
                }
            }
        }

        /// <summary>
        /// Index counts into the CustomTabs list on the toggle group's object, not into the pages.
        /// Every toggle is turned off first so only the chosen one ends up on.
        /// </summary>
        public void OpenCustomTab(int index)
        {
            _toggleGroup.SetAllTogglesOff();

            List<CustomTab> tabs = _toggleGroup.GetComponent<CustomTabs>()._customTabs;

            foreach(var tab in tabs)
            {
                tab.GetComponent<Toggle>().isOn = false;
            }

            tabs[index].GetComponent<Toggle>().Select();

            tabs[index].GetComponent<Toggle>().isOn = true;
        }

    }
}
