/*
 * Runs the main menu's exit: FadeButtons hides both buttons, plays the fade animation and starts a
 * countdown, then Update triggers the transition animation and either loads the player-select
 * scene or quits.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuController : MonoBehaviour
{
    Animator a;
    public GameObject button1;
    public GameObject button2;
    float transTimer = 1.6f;
    public Animator transAnim;
    string nextScene;
    bool fading;
    // Start is called before the first frame update
    void Start()
    {
        a = GetComponent<Animator>();
    }

    public void FadeButtons(string option)
    {
        button1.SetActive(false);
        button2.SetActive(false);
        a.SetBool("Fade", true);
        nextScene = option;
        fading = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (fading)
        {
            transTimer -= Time.deltaTime;
        }
        if(transTimer <= 0)
        {
            transAnim.SetBool("Exit", true);
        }
        // From a 1.6 s start, the exit animation begins 1.6 s after the click and the chosen
        // action follows 1.2 s later, at 2.8 s.
        if(transTimer <= -1.2)
        {
            if (nextScene == "Start")
            {
                SceneManager.LoadScene("PlayerSelect");
            }
            if (nextScene == "End")
            {
                Application.Quit();
            }
        }
    }
}
