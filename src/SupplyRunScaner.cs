using UnityEngine;

/// <summary>
/// The supply run's scanner sweep; it finishes after its scan time.
/// </summary>
public class SupplyRunScaner : MonoBehaviour
{
	[SerializeField] private float m_fScanTime = 2.0f;

	private float m_fElapsed = 0.0f;

	public void StartScan()
	{
		m_fElapsed = 0.0f;
	}

	public bool IsFinishedScanning()
	{
		return m_fElapsed >= m_fScanTime;
	}

	void Update()
	{
		m_fElapsed += Time.deltaTime;
	}
}
