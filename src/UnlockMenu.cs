using UnityEngine;

[System.Serializable]
public class UnlockMenu : MonoBehaviour
{
	public GameObject locked;
	public GameObject unlocked;
	public GameObject doneLogo;
	public bool done;

	// Update is called once per frame
	void Update()
	{
		// Shown every frame while done is set. Nothing hides it again if done is cleared.
		if (done)
        {
			doneLogo.SetActive(true);
		}
	}
}
