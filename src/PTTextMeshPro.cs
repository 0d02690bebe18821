/*
 * A TextMeshPro UI text component that takes its font, material, spacing, size and optional colour
 * from a shared PTTextStyle asset. ApplyStyle copies the style's active definition onto the text
 * and remembers which definition it applied. Unforced calls therefore do nothing until the style
 * switches definitions. Setting the style, the size toggle or the colour index through their
 * properties forces a reapply. Awake applies the style once before the base setup runs.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

[RequireComponent(typeof(CanvasRenderer))]
[ExecuteInEditMode]
[AddComponentMenu("UI/PTTextMeshPro Text", 12)]
[RequireComponent(typeof(RectTransform))]
[DisallowMultipleComponent]
public class PTTextMeshPro : TextMeshProUGUI
{
    [SerializeField]
    protected PTTextStyle m_textStyle;
    /// <summary>
    /// The definition applied last. It is compared by reference to decide whether an unforced apply
    /// has any work to do.
    /// </summary>
    PTTextStyleDef m_currentStyleDef;
    [SerializeField]
    protected bool m_useStyleSize = true;
    [SerializeField]
    protected int m_styleColorIdx = -1;


    public PTTextStyle textStyle
    {
        get { return m_textStyle; }
        
        set
        {
            if (m_textStyle != value)
            {
                m_textStyle = value;
                ApplyStyle(true);
                havePropertiesChanged = true;
            }
        }
    }

    public bool useStyleScale
    {
        get { return m_useStyleSize; }
        set
        {
            if (m_useStyleSize != value)
            {
                m_useStyleSize = value;
                ApplyStyle(true);
                havePropertiesChanged = true;
            }
        }
    }

    public int styleColorIndex
    {
        get { return m_styleColorIdx; }
        set
        {
            if (m_styleColorIdx != value)
            {
                m_styleColorIdx = value;
                ApplyStyle(true);
                havePropertiesChanged = true;
            }
        }
    }

    public void ApplyStyle(bool force = false)
    {
        // Without a text style there is no definition to apply.
        PTTextStyleDef styleDef = (m_textStyle != null) ? m_textStyle.GetActiveStyleDef() : null;

        // When both the old and new definitions are null, nothing happens. When the new one is
        // null, only the null is recorded, and the previously applied font and size stay.
        if (force || styleDef != m_currentStyleDef)
        {
            //update the material
            if (styleDef != null)
            {
                font = m_textStyle.GetActiveFont();
                if(font != null)
                {
                    fontBaseMaterial = font.material;
                    // The font's material is pushed straight to the CanvasRenderer with no
                    // texture, so the change shows without waiting for a rebuild.
                    GetComponent<CanvasRenderer>().SetMaterial(font.material, null);
                }
            
                characterSpacing = styleDef.m_charSpacing;
                charWidthAdjForNumbers = styleDef.m_numberWidthAdjustment;
                // A size of 0 in the definition means the text keeps its own size. With auto
                // sizing on, only the upper size limit changes.
                if (styleDef.m_size != 0 && m_useStyleSize)
                {
                    if (m_enableAutoSizing)
                    {
                        fontSizeMax = styleDef.m_size;
                    }
                    else
                    {
                        fontSize = styleDef.m_size;
                    }
                }

                if (m_styleColorIdx >= 0)
                {
                    // An index at or beyond the palette length gives white.
                    color = m_textStyle.GetStyleColor(m_styleColorIdx);
                }

                havePropertiesChanged = true;
            }


            m_currentStyleDef = styleDef;
        }
	}

    protected override void Awake()
    {
        ApplyStyle();
        base.Awake();
    }
}
