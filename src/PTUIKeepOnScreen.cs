/*
 * Keeps a RectTransform inside a parent full-screen panel by moving its anchoredPosition back in
 * bounds. This runs three frames after the component is enabled, or at once for a position passed
 * to SetDesiredPosition.
 */
using System.Collections;
using UnityEngine;

public class PTUIKeepOnScreen : MonoBehaviour
{
    [SerializeField] RectTransform m_UiElement;
    [SerializeField] RectTransform m_parentFullScreenPanel;
    [SerializeField] bool m_FixPositionOnEnable = true;      

    private void OnEnable()
    {
        if (m_FixPositionOnEnable)
        {
            MoveObjectInsideScreen();
        }
    }

    /// <summary>
    /// This comes from the idea that when you enable an object gameobject the UIPanelAnchored object may have not updated yet
    /// So you need to wait 1 frame to get the REAL and CORRECT RectTransform anchorPosition
    /// </summary>
    public void MoveObjectInsideScreen()
    {
        StartCoroutine(FixObjectPos());
    }

    IEnumerator FixObjectPos()
    {
        // Waits three frames before reading anchoredPosition, so layout can settle first.
        yield return null;
        yield return null;
        yield return null;
        
        CheckAndFixPositionObj(m_UiElement.anchoredPosition);
    }

    void CheckAndFixPositionObj(Vector2 desiredPosition)
    {
        Vector2 deltaCorrection = Vector2.zero;
        Vector2 detailsPanelPosition = desiredPosition;

        // Compares against 0 and the parent's width and height, so positions are treated as
        // measured from the parent's left and bottom. Horizontal edges take pivot.x into account.
        // Example: parent width 1000, element width 200, pivot 0.5 and x 950 give a right edge of
        // 1050, a correction of -50 and a final x of 900.
        if (detailsPanelPosition.x + m_UiElement.rect.width * (1 - m_UiElement.pivot.x) > m_parentFullScreenPanel.rect.width)
        {
            deltaCorrection += -Vector2.right * (detailsPanelPosition.x + (1 - m_UiElement.pivot.x) * m_UiElement.rect.width - m_parentFullScreenPanel.rect.width);
        }

        if (detailsPanelPosition.x - m_UiElement.rect.width * m_UiElement.pivot.x < 0)
        {
            deltaCorrection += (Vector2.right * Mathf.Abs(detailsPanelPosition.x - m_UiElement.rect.width * m_UiElement.pivot.x));
        }

        // On the vertical axis the pivot is ignored: anchoredPosition.y is treated as the bottom
        // edge and y plus height as the top edge.
        if (detailsPanelPosition.y + m_UiElement.rect.height > m_parentFullScreenPanel.rect.height)
        {
            deltaCorrection += -Vector2.up * (detailsPanelPosition.y + m_UiElement.rect.height - m_parentFullScreenPanel.rect.height);
        }

        if (detailsPanelPosition.y < 0)
        {
            deltaCorrection += (Vector2.up * Mathf.Abs(detailsPanelPosition.y));
        }

        m_UiElement.anchoredPosition = desiredPosition + deltaCorrection;
    }

    /// <summary>
    /// Corrects the given position at once, with no frame wait, and applies the result.
    /// </summary>
    public void SetDesiredPosition(Vector2 desiredPosition)
    {
        CheckAndFixPositionObj(desiredPosition);
    }
}
