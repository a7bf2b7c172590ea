/*
 * Runs the character-select screen: every frame it shows the second and third player panels to
 * match the shared player count, and FadeButtons starts a timed exit that ends in a scene load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CharSelectController : MonoBehaviour
{
    public GameObject p2;
    public GameObject p3;
    public Animator transAnim;
    string nextScene;
    bool fading;
    float transTimer = 0.1f;
    public GameObject[] buttons;

    // Start is called before the first frame update
    void Start()
    {
        buttons = GameObject.FindGameObjectsWithTag("Button");
    }

    public void FadeButtons(string option)
    {
        foreach (GameObject g in buttons)
        {
            // Disabling every tagged button stops a second click from changing the chosen scene
            // mid-fade.
            g.GetComponent<UnityEngine.UI.Button>().enabled = false;
        }
        nextScene = option;
        // Makes music AudioScripts fade their volume during the transition.
        VolumeScript.volumeFading = true;
        fading = true;
    }

    // Update is called once per frame
    void Update()
    {
        if(PlayersController.playersAmount > 1)
        {
            p2.SetActive(true);
        }
        else
        {
            p2.SetActive(false);
        }

        if (PlayersController.playersAmount > 2)
        {
            p3.SetActive(true);
        }
        else
        {
            p3.SetActive(false);
        }

        if (fading)
        {
            transTimer -= Time.deltaTime;
        }
        // With transTimer starting at 0.1, the exit animation begins 0.1 s after the click and the
        // scene loads at 1.3 s; option strings other than Start and Back load nothing.
        if (transTimer <= 0)
        {
            transAnim.SetBool("Exit", true);
        }
        if (transTimer <= -1.2)
        {
            if (nextScene == "Start")
            {
                SceneManager.LoadScene("benis");
            }
            if (nextScene == "Back")
            {
                SceneManager.LoadScene("MainMenu");
            }
        }
    }
}
