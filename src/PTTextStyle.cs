/*
 * A shared style asset that holds one text definition per font set (font resource name, size and
 * spacing) plus a palette of named colours. SelectFontSet picks the definition for the chosen set,
 * falling back to the first one, and loads its font from Resources. The getters return these
 * cached choices until the next selection. Before any selection, the active definition and font
 * are null.
 */
using UnityEngine;
using System;
using TMPro;


[Serializable]
public class PTTextStyleDef
{
    public EPTFontSet m_fontSet;
    public string m_fontName;
    public float m_size;
    public float m_charSpacing;
    public float m_numberWidthAdjustment;
}

[Serializable]
public class PTTextStyleColor
{
    public string m_name;
    public Color m_col;
}


public class PTTextStyle : ScriptableObject
{
    [SerializeField]
    PTTextStyleDef[] m_styleDefs;

    [SerializeField]
    PTTextStyleColor[] m_styleColors;


    TextMeshProFont     m_activeTMPFont;
	EPTFontSet			m_activeFontSet;
	PTTextStyleDef		m_activeStyleDef;
	
	
	void Awake()
    {

    }

    #region Public
    public TextMeshProFont GetActiveFont()
    {
        return m_activeTMPFont;
    }


    public TextMeshProFont GetActiveFontSet()
    {
        return m_activeTMPFont;
    }

    public PTTextStyleDef GetActiveStyleDef()
	{
		return m_activeStyleDef;
	}
	

	/// <summary>
	/// The set is stored before UpdateActiveStyleDef runs, because that method matches definitions
	/// against it.
	/// </summary>
	public void SelectFontSet(EPTFontSet fontSet)
	{
		m_activeFontSet = fontSet;
		UpdateActiveStyleDef();
        
        if(m_activeStyleDef != null)
        {
            // The `as` cast gives null if the resource is missing or is not a TextMeshProFont, and
            // text using this style then keeps its current font.
            m_activeTMPFont = Resources.Load(m_activeStyleDef.m_fontName) as TextMeshProFont;
        }
        else
        {
            print("Unable to load font resource: " + fontSet);
        }
	}
	
	public void UpdateActiveStyleDef()
	{
		m_activeStyleDef = null;

        for (int i = 0; i < m_styleDefs.Length; ++i)
		{
			if(m_styleDefs[i].m_fontSet == m_activeFontSet)
			{
				m_activeStyleDef = m_styleDefs[i];
				return;
			}
		}
		
		// With no matching set, the first definition is used. An empty array leaves the active
		// definition null.
		if(m_styleDefs.Length > 0)
		{
			m_activeStyleDef = m_styleDefs[0];
		}
	}

    public Color GetStyleColor(int idx)
    {
        if(idx < m_styleColors.Length)
        {
            return m_styleColors[idx].m_col;
        }

        return Color.white;
    }

    public string[] GetStyleColorNames()
    {
        // The array holds one extra slot, with a placeholder at index 0, so the name at i+1
        // belongs to colour i. For example, two colours produce three names.
        string[] names = new string[m_styleColors.Length + 1];
        names[0] = "<Ignore>";
        for (int i = 0; i < m_styleColors.Length; ++i)
        {
            names[i+1] = m_styleColors[i].m_name;
        }

        return names;
    }
    #endregion
}
