/*
 * A scene component that switches every registered text style to a new font set. It can also force
 * all styled text beneath PTUIScreenGroup objects to reapply its style. The static instance is
 * assigned in the constructor, so GetInstance returns the most recently constructed manager.
 */
using UnityEngine;

public class PTTextStyleManager : MonoBehaviour
{

    #region Data
    public PTTextStyle[] m_AllStyles;

    #endregion


    #region Singleton
    static PTTextStyleManager s_instance;

    public PTTextStyleManager()
    {
        s_instance = this;
    }

    public static PTTextStyleManager GetInstance()
    {
        return s_instance;
    }
    #endregion

    #region Public
    public void SelectFontSet(EPTFontSet fontSet, bool forceTextRefresh = false)
    {
        for (int i = 0; i < m_AllStyles.Length; ++i)
        {
            // Empty slots in the style list are skipped.
            if (m_AllStyles[i] != null)
            {
                m_AllStyles[i].SelectFontSet(fontSet);
            }
        }

        if(forceTextRefresh)
        {
            ForceReapplyTextStyle();
        }
    }

    public static void ForceReapplyTextStyle()
    {
        // Only text beneath the PTUIScreenGroup objects that FindObjectsOfType returns gets
        // refreshed. Styled text anywhere else keeps its old look until it reapplies itself.
        PTUIScreenGroup[] groups = FindObjectsOfType<PTUIScreenGroup>();

        foreach (PTUIScreenGroup group in groups)
        {
            ForceRestyleRecursive(group.transform);
        }
    }
    #endregion

    #region Private
    /// <summary>
    /// A depth-first walk over the whole subtree. Forcing the apply makes each text reload font and
    /// settings even when its active definition is unchanged.
    /// </summary>
    private static void ForceRestyleRecursive(Transform t)
    {
        PTTextMeshPro text = t.GetComponent<PTTextMeshPro>();
        if (text != null)
        {
            text.ApplyStyle(true);
        }

        for (int i = 0; i < t.childCount; ++i)
        {
            ForceRestyleRecursive(t.GetChild(i));
        }
    }
    #endregion
}
