using UnityEngine;

public class ChaptersScript : MonoBehaviour
{
    public GameObject normal;
    public GameObject loading;

	// Use this for initialization
	void Start ()
    {
        // Only the normal view shows at start.
        loading.SetActive(false);
	}
}
