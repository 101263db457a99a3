/*
 * Sits on the camera and holds the shared game state: it shows the score, switches on fog, depth
 * of field and muffled audio while the camera is below the water plane, keeps background music
 * playing, and loads the win scene at 42. The character scripts call shapeshift to swap which form
 * is active and followed, and getCurrentCameraTarget returns whichever form the camera tracks.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using UnityEngine.SceneManagement;

public class GameValuesManager : MonoBehaviour {

    public Text scoreText;
    int score;
    public Transform waterPlane;

    public GameObject charSeal;
    public GameObject charHuman;

    public GameObject transformPoof;

    public AudioClip[] songs;
    public AudioClip fishGet;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        // The score is shown against a fixed total of 42, the same value as the win check.
        scoreText.text = "" + score + "/42";

        // Enter special water state
        if (transform.position.y < waterPlane.position.y)
        {
            RenderSettings.fog = true;
            RenderSettings.fogStartDistance = 25;
            this.GetComponent<Camera>().clearFlags = CameraClearFlags.Color;
            this.GetComponent<DepthOfField>().enabled = true;
            this.GetComponent<AudioReverbFilter>().enabled = true;
            this.GetComponent<AudioLowPassFilter>().enabled = true;
        }
        else
        {
            RenderSettings.fog = false;
            this.GetComponent<Camera>().clearFlags = CameraClearFlags.Skybox;
            this.GetComponent<DepthOfField>().enabled = false;
            this.GetComponent<AudioReverbFilter>().enabled = false;
            this.GetComponent<AudioLowPassFilter>().enabled = false;
        }

        if(! this.GetComponent<AudioSource>().isPlaying)
        {
            // Integer Range excludes the upper bound, so only songs 0 to 2 are ever chosen.
            int i = Random.Range(0, 3);
            GetComponent<AudioSource>().clip = songs[i];
            GetComponent<AudioSource>().Play();
        }

        // Win condition
        if(score >= 42)
        {
            SceneManager.LoadScene("win");
        }
	}

    public void getFish()
    {
        score++;

        AudioSource.PlayClipAtPoint(fishGet, getCurrentCameraTarget().position);
    }

    public void shapeshift(bool toSeal)
    {
        if(!toSeal)
        {
            charHuman.SetActive(true);
            charSeal.SetActive(false);
            // The newly active form takes the old form's position so the swap happens in place.
            charHuman.transform.position = charSeal.transform.position;
            // Retargeting the camera also changes what Enemy and getFish read as the player.
            this.GetComponent<MyCamera>().target = charHuman.transform;
            Instantiate(transformPoof, charHuman.transform.position, Quaternion.identity);
        }
        else
        {
            charSeal.SetActive(true);
            charHuman.SetActive(false);
            charSeal.transform.position = charHuman.transform.position;
            this.GetComponent<MyCamera>().target = charSeal.transform;
            Instantiate(transformPoof, charSeal.transform.position, Quaternion.identity);
        }
    }

    public Transform getCurrentCameraTarget()
    {
        return this.GetComponent<MyCamera>().target;
    }
}
