/*
 * Measures the combined local-space bounds of the active text and image children listed in
 * ContentTransforms, then shifts this transform so that the middle of those bounds sits at its
 * parent's origin. Update runs the measurement once and then disables the component, so it runs
 * again only when something re-enables it. Because of ExecuteInEditMode, this also happens in the
 * editor. When m_boundsImage is set, it is resized to the bounds and moved to their centre.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class PTContentRectCenterer : MonoBehaviour
{
    /// <summary>
    /// Axis-aligned box built up by Update_TextBoxSizes: min holds the smallest left/bottom edge
    /// seen, max the largest right/top edge.
    /// </summary>
    private class Extents
    {
        public Vector2 min;
        public Vector2 max;
    }

    [SerializeField]
    private Transform[]     ContentTransforms;
    
    [SerializeField]
    private GameObject m_boundsImage;
    
    private void Update()
    {
        Extents newvalues = Update_TextBoxSizes();

        // Example: min (-10,-10) and max (30,10) give a centre of (10,0), so the transform moves
        // to (-10,0).
        Vector2 center = (newvalues.max + newvalues.min) * 0.5f;

        if (null != m_boundsImage)
        {
            RectTransform sizeTransform = m_boundsImage.gameObject.GetComponent<RectTransform>();
            Vector2 sizeDelta = sizeTransform.sizeDelta;
            sizeDelta.x = (newvalues.max.x - newvalues.min.x);
            sizeDelta.y = (newvalues.max.y - newvalues.min.y);
            sizeTransform.sizeDelta = sizeDelta;
            m_boundsImage.gameObject.transform.localPosition = (newvalues.max + newvalues.min)*0.5f;
        }


        // Moves by the negated centre so that the middle of the measured content lands at local
        // (0,0).
        this.transform.localPosition = -center;
  
        // Disables itself after one pass; the work is repeated only when the component is enabled
        // again.
        this.enabled = false;
    }
    private Extents Update_TextBoxSizes()
    {
        // Starts from inverted extremes so the first element measured replaces them; if no active
        // element carries a text or image component, these values come back unchanged.
        Extents newvalues = new Extents();
        newvalues.max.x = float.MinValue;
        newvalues.max.y = float.MinValue;
        newvalues.min.x = float.MaxValue;
        newvalues.min.y = float.MaxValue;

        foreach (Transform element in ContentTransforms)
        {
            // Inactive children are skipped, so hidden elements do not widen the bounds.
            if (!element.gameObject.activeSelf)
                continue;

            //aggregate up the width and height of the dialog box for size scaling
            TMPro.TextMeshProUGUI tempText = element.GetComponent<TMPro.TextMeshProUGUI>();
            if (null != tempText)
            {
                //we need to call this to get accurate bounds info
                tempText.ForceMeshUpdate();

                // A text element's edges are its local position plus its mesh bounds centre, plus
                // or minus its extents.
                newvalues.max.x = Mathf.Max(newvalues.max.x, tempText.transform.localPosition.x + tempText.bounds.center.x + tempText.bounds.extents.x);
                newvalues.max.y = Mathf.Max(newvalues.max.y, tempText.transform.localPosition.y + tempText.bounds.center.y + tempText.bounds.extents.y);

                newvalues.min.x = Mathf.Min(newvalues.min.x, tempText.transform.localPosition.x + tempText.bounds.center.x - tempText.bounds.extents.x);
                newvalues.min.y = Mathf.Min(newvalues.min.y, tempText.transform.localPosition.y + tempText.bounds.center.y - tempText.bounds.extents.y);
            }

            Image tempImage = element.GetComponent<Image>();
            if (null != tempImage)
            {
                RectTransform tempRectTrans = tempImage.GetComponent<RectTransform>();

                // Treats the image as centred on its local position, with sizeDelta as its full
                // size. Example: position (10,0) and sizeDelta (40,20) span x -10..30 and y
                // -10..10.
                newvalues.max.x = Mathf.Max(newvalues.max.x, tempImage.transform.localPosition.x + tempRectTrans.sizeDelta.x / 2.0f);
                newvalues.max.y = Mathf.Max(newvalues.max.y, tempImage.transform.localPosition.y + tempRectTrans.sizeDelta.y / 2.0f);

                newvalues.min.x = Mathf.Min(newvalues.min.x, tempImage.transform.localPosition.x - tempRectTrans.sizeDelta.x / 2.0f);
                newvalues.min.y = Mathf.Min(newvalues.min.y, tempImage.transform.localPosition.y - tempRectTrans.sizeDelta.y / 2.0f);
            }
        }

        return newvalues;
    }
    
    float GetContainerWidth()
    {
        // Reads the width from this object's own RectTransform sizeDelta, not from the measured
        // content.
        RectTransform tempRect = this.transform.GetComponent<RectTransform>();
        return tempRect.sizeDelta.x;
    }
};
