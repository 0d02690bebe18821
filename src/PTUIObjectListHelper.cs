/*
 * Makes a list parent show exactly numObjectsNeeded active children. It reuses existing children
 * by index, clones templateObject for any shortfall, and removes everything past the needed count.
 */
using UnityEngine;

public class PTUIObjectListHelper
{
    public static void RepopulateObjectList(int numObjectsNeeded, GameObject templateObject, GameObject listObject)
    {
        // Reuse any existing objects
        int numExistingObjects = listObject.transform.childCount;

        int currIndex = 0;
        GameObject objectItem = null;
        for (; currIndex < numObjectsNeeded; ++currIndex)
        {
            // Use an existing object
            if (currIndex < numExistingObjects)
            {
                // Existing children are reused in index order, so a template that is a child at a
                // low index can be activated and counted as an item.
                objectItem = listObject.transform.GetChild(currIndex).gameObject;
            }
            // Creating a new object
            else
            {
                objectItem = GameObject.Instantiate(templateObject);
                // Passing false keeps the clone's local layout values instead of its world
                // position.
                objectItem.transform.SetParent(listObject.transform, false);
            }

            objectItem.SetActive(true);
        }

        // currIndex equals numObjectsNeeded here, so only the surplus children are removed.
        DepopulateItemList(templateObject, listObject, currIndex);
    }

    // Destroys every object from startIndex on, except the template, and deactivates them
    public static void DepopulateItemList(GameObject templateObject, GameObject listObject, int startIndex = 0)
    {
        // The count is read once. Destroy takes effect at the end of the frame, so indices stay
        // stable during the loop.
        int count = listObject.transform.childCount;
        for (int i = startIndex; i < count; ++i)
        {
            GameObject obj = listObject.transform.GetChild(i).gameObject;
            if (obj != templateObject)
            {
                GameObject.Destroy(obj);
            }

            // The template is deactivated rather than destroyed, and the other objects are also
            // hidden for the rest of the frame before they are removed.
            obj.SetActive(false);
        }
    }
}
