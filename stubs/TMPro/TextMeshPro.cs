// Stand-in for TextMeshPro (TMPro): text components keep the text, font and style the scripts set
// and read; nothing is drawn. The bounds are an estimate (half an em per character, one em per line)
// made by ForceMeshUpdate. charWidthAdjForNumbers and CheckForMissingCharacters are part of this
// stand-in though stock TextMeshPro lacks them; the blank fonts hold the Latin-1 characters.
using UnityEngine;

namespace TMPro
{
	public class TextMeshProFont : ScriptableObject
	{
		public Material material = new Material();
	}

	[RequireComponent(typeof(RectTransform), typeof(CanvasRenderer))]
	public class TextMeshProUGUI : UnityEngine.UI.MaskableGraphic
	{
		[SerializeField] protected string m_text = "";
		[SerializeField] protected bool m_enableAutoSizing;
		protected bool havePropertiesChanged;
		Bounds m_bounds;

		public string text { get { return m_text; } set { m_text = value; } }
		public TextMeshProFont font;
		public Material fontBaseMaterial;
		public float fontSize = 36f;
		public float fontSizeMax = 72f;
		public float characterSpacing;
		public float charWidthAdjForNumbers;
		public bool enableAutoSizing { get { return m_enableAutoSizing; } set { m_enableAutoSizing = value; } }
		public Bounds bounds { get { return m_bounds; } }

		protected virtual void Awake() { }

		/// <summary>True when the text has a character the font lacks.</summary>
		public bool CheckForMissingCharacters(string value)
		{
			foreach (char c in value ?? "")
				if (c > '\u00ff')
					return true;
			return false;
		}

		public void ForceMeshUpdate()
		{
			string[] lines = (m_text ?? "").Split('\n');
			int longest = 0;
			foreach (string line in lines)
				longest = Mathf.Max(longest, line.Length);
			Vector3 size = new Vector3(longest * fontSize * 0.5f, lines.Length * fontSize, 0f);
			RectTransform rt = transform as RectTransform;
			Vector3 center = rt != null ? (Vector3)rt.rect.center : Vector3.zero;
			m_bounds = new Bounds(center, size);
		}
	}
}
