/*
 * Switches two groups of objects in opposite directions: Toggle activates m_toggleOn and
 * deactivates m_toggleOff, and InverseToggle does the reverse.
 */
using UnityEngine;

public class PTAnimationEventToggle : MonoBehaviour {
    [SerializeField]
    private GameObject[] m_toggleOn;
    [SerializeField]
    private GameObject[] m_toggleOff;

	public void Toggle( ) {
	    foreach(GameObject go in m_toggleOn)
        {
            go.SetActive(true);
        }

        // The off list runs second, so an object in both lists ends up inactive.
        foreach (GameObject go in m_toggleOff)
        {
            go.SetActive(false);
        }
        
	}
    public void InverseToggle( )
    {
        foreach (GameObject go in m_toggleOn)
        {
            go.SetActive(false);
        }

        foreach (GameObject go in m_toggleOff)
        {
            go.SetActive(true);
        }
    }

}
