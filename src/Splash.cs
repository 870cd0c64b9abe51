using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Sits on a camera object, since Start reads this object's Camera.
/// </summary>
public class Splash : MonoBehaviour
{
    float guiAlpha;
    bool lerpAlpha;
    [SerializeField] GameObject moviePlane;
    [SerializeField] GameObject movObj;


    void Start()
    {
		// Start Variable
        guiAlpha = 1;
        lerpAlpha = false;

        // Resize MoviePlane in View
        moviePlane.transform.localScale = new Vector3(GetComponent<Camera>().ScreenToWorldPoint(new Vector3(GetComponent<Camera>().pixelWidth, 0f, 0f)).x / 5, GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0f, GetComponent<Camera>().pixelHeight, 0f)).y, 1f);

        // Start coroutine to wait for the movie to end playing
		StartCoroutine("waitForMovie");
    }

    void Update()
    {
		// Lerp GUI Texture Alpha if the movie has ended playing
        if (lerpAlpha)
        {
            // Subtracting deltaTime from 1 makes the fade last about one second regardless of
            // frame rate.
            guiAlpha -= Time.deltaTime;
        }

		// When GUI Texture Alpha is 0, load the next level
        if (guiAlpha <= 0)
        {
            // Runs every frame once alpha reaches 0, so the load call repeats until the scene
            // switches.
            Application.LoadLevel("Game");
        }
    }

    void OnGUI()
    {
		// Alpha fading GUI Method
        Color colTmp = GUI.color;
        // Only alpha changes; the current GUI color's RGB is kept so the fade tints nothing.
        GUI.color = new Color(colTmp.r, colTmp.g, colTmp.b, guiAlpha);

		// Draw the Movie used as GUI on screen
        GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), moviePlane.GetComponent<Renderer>().material.mainTexture);
    }

	// Wait for the movie to end playing
    IEnumerator waitForMovie()
    {
        // Wait 10 Seconds
        yield return new WaitForSeconds(10);

        // Start Fading the GUI out
        lerpAlpha = true;
    }
}
