using UnityEngine;

/// <summary>
/// Empty; holds no audio logic.
/// </summary>
public class AudioController : MonoBehaviour
{
	// Start is called before the first frame update
	void Start()
	{
		
	}

	// Update is called once per frame
	void Update()
	{
		
	}
}
