/*
 * Tests for text styling and layout helpers: font set switching on styled labels, the start
 * scene's drag threshold, and content centring. Objects are often created inactive so private
 * fields can be set through EngineHost.Set before the first OnEnable. Static engine state such as
 * Screen.dpi is put back at the end of the test that changes it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class TextAndLayoutTests : TestScene
{
	[Fact]
	public void SelectingAFontSetRestylesText()
	{
		PTTextStyle style = ScriptableObject.CreateInstance<PTTextStyle>();
		// Each definition ties a font set to a font, a size and a spacing. The font name is the
		// last part of the resource path.
		EngineHost.Set(style, "m_styleDefs", new[]
		{
			new PTTextStyleDef { m_fontSet = EPTFontSet.Latin, m_fontName = "Fonts/Default", m_size = 30, m_charSpacing = 1 },
			new PTTextStyleDef { m_fontSet = EPTFontSet.Cyrillic, m_fontName = "Fonts/Cyrillic", m_size = 24, m_charSpacing = 2 },
		});
		EngineHost.Set(style, "m_styleColors", new[] { new PTTextStyleColor { m_name = "Gold", m_col = Color.yellow } });
		PTTextStyleManager manager = new GameObject("[TextStyles]").AddComponent<PTTextStyleManager>();
		// The manager's list holds a null entry, which selecting a font set has to get past.
		manager.m_AllStyles = new[] { style, null };
		manager.SelectFontSet(EPTFontSet.Latin);

		GameObject group = new GameObject("Screens", typeof(PTUIScreenGroup));
		// Created inactive and then enabled, so the style and colour index are in place when the
		// label first styles itself.
		PTTextMeshPro text = Scene.Inactive<PTTextMeshPro>("Label", group.transform);
		EngineHost.Set(text, "m_textStyle", style);
		EngineHost.Set(text, "m_styleColorIdx", 0);
		text.gameObject.SetActive(true);
		Assert.Equal("Default", text.font.name);
		Assert.Equal(30f, text.fontSize);
		Assert.Equal(Color.yellow, text.color);

		// Passing true restyles labels that already exist. Font, size, spacing and the font's
		// material all follow the Cyrillic definition.
		manager.SelectFontSet(EPTFontSet.Cyrillic, true);
		Assert.Equal("Cyrillic", text.font.name);
		Assert.Equal(24f, text.fontSize);
		Assert.Equal(2f, text.characterSpacing);
		Assert.Same(text.font.material, text.GetComponent<CanvasRenderer>().material);

		// Turning style scaling off and on again while auto-sizing is on sets the maximum size to
		// the style's 24.
		text.enableAutoSizing = true;
		text.useStyleScale = false;
		text.useStyleScale = true;
		Assert.Equal(24f, text.fontSizeMax);
		Assert.Equal(new[] { "<Ignore>", "Gold" }, style.GetStyleColorNames());
		// Colour names start with an "<Ignore>" entry, and an index past the list gives white.
		Assert.Equal(Color.white, style.GetStyleColor(5));

		// Clearing a style and enabling a label with no style must not record any exception.
		text.textStyle = null;
		Scene.Inactive<PTTextMeshPro>("Unstyled", group.transform).gameObject.SetActive(true);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void TheStartsDragThresholdFollowsDpiAndPencil()
	{
		// At 450 dpi the threshold is 21, and the standalone input module is turned off.
		Screen.dpi = 450f;
		BootFrontEnd();
		EventSystem system = GameObject.Find("EventSystem").GetComponent<EventSystem>();
		Assert.False(system.GetComponent<StandaloneInputModule>().enabled);
		Assert.Equal(21, system.pixelDragThreshold);

		// A stylus touch raises it to 25.
		EngineHost.Touches.Add(new Touch { type = TouchType.Stylus });
		EngineHost.Frame(0.1f);
		Assert.Equal(25, system.pixelDragThreshold);
		// The value stays at 25 on frames with no touches, and only a direct touch brings it back
		// to 21.
		EngineHost.Touches.Clear();
		EngineHost.Frame(0.1f);
		Assert.Equal(25, system.pixelDragThreshold);
		EngineHost.Touches.Add(new Touch { type = TouchType.Direct });
		EngineHost.Frame(0.1f);
		Assert.Equal(21, system.pixelDragThreshold);
		// Screen.dpi is static, so it is put back for the tests that follow.
		Screen.dpi = 326f;
	}

	[Fact]
	public void ContentRectCentererCentresItsContentOnce()
	{
		PTContentRectCenterer centerer = Scene.Inactive<PTContentRectCenterer>("Content");
		Transform[] content = new Transform[2];
		for (int i = 0; i < 2; i++)
		{
			RectTransform rect = new GameObject("Item" + i).AddComponent<RectTransform>();
			rect.gameObject.AddComponent<UnityEngine.UI.Image>();
			// Item 0 spans x 0 to 100 with height 50, and item 1 spans x 200 to 300 with height
			// 100.
			rect.sizeDelta = new Vector2(100, 50 + 50 * i);
			rect.localPosition = new Vector3(50 + 200 * i, 0, 0);
			content[i] = rect;
		}
		GameObject bounds = new GameObject("Bounds", typeof(RectTransform));
		EngineHost.Set(centerer, "ContentTransforms", content);
		EngineHost.Set(centerer, "m_boundsImage", bounds);
		centerer.gameObject.SetActive(true);
		EngineHost.Frame(0.1f);
		// The combined bounds run from 0 to 300, so the centre at 150 moves the container by -150.
		// The bounds image becomes 300 wide and as tall as the tallest item (100).
		Assert.Equal(new Vector3(-150, 0, 0), centerer.transform.localPosition);
		Assert.Equal(new Vector2(300, 100), bounds.GetComponent<RectTransform>().sizeDelta);
		// The component disables itself once it has centred its content.
		Assert.False(centerer.enabled);
	}
}
