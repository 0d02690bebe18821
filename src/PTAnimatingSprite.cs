/*
 * Cycles the Image's sprite through m_sprites, moving one frame forward each time m_intervalValue
 * seconds build up and wrapping back to the first.
 */
using UnityEngine.UI;
using UnityEngine;

[RequireComponent(typeof(Image))]
public class PTAnimatingSprite : MonoBehaviour {

    [SerializeField]
    private Sprite[] m_sprites;

    [SerializeField]
    private float m_intervalValue;

    private int m_currentSpriteIndex;
    private float m_timer;

    void Awake()
    {
        m_currentSpriteIndex = 0;
    }
	
	// Update is called once per frame
	void Update () {
        m_timer += Time.deltaTime;
        if(m_timer >= m_intervalValue)
        {
            m_currentSpriteIndex++;
            // Subtracting instead of zeroing keeps the leftover time, so with an interval of 0.1
            // and 0.13 elapsed, 0.03 carries into the next frame.
            m_timer -= m_intervalValue;
            if(m_currentSpriteIndex >= m_sprites.Length)
            {
                m_currentSpriteIndex = 0;
            }

            this.GetComponent<Image>().sprite = m_sprites[m_currentSpriteIndex];
        }
	}
}
