using UnityEngine;

public class StartAppBackPlugin : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
        StartApp.StartAppWrapper.loadAd();
	}
	
	// Update is called once per frame
	void Update ()
	{
	    if (Input.GetKeyUp(KeyCode.Escape))
	    {
	        // onBackPressed returns false when no StartApp ad was shown, and then the app quits.
	        if (!StartApp.StartAppWrapper.onBackPressed(name))
	        {
                // no StartApp ad was shown, so quit
	            this.exit();
            }
	    }
	}

    private void exit()
    {
        Application.Quit();
    }
}
