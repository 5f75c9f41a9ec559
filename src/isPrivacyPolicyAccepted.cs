using UnityEngine;
using UnityEngine.SceneManagement;

public class isPrivacyPolicyAccepted : MonoBehaviour
{
	public LoadGameAfterPP loadGameAfterPP;
	public GameObject PP;
	// Start is called before the first frame update
	void Start()
	{
		// A missing key is stored as 0. Only 1 hides the consent panel and loads scene index 1.
		if (!PlayerPrefs.HasKey("Accepted"))
		{
			PlayerPrefs.SetInt("Accepted", 0);
		}
		if (PlayerPrefs.GetInt("Accepted") == 1)
		{
			PP.SetActive(false);
			SceneManager.LoadScene(1);
		}
			
	}

	// Update is called once per frame
	void Update()
	{

	}
}
