/*
 * Opens an instructions panel from a button and closes it when a click lands outside the rectangle
 * spanned by the tl and br corner objects.
 */
using UnityEngine;
using UnityEngine.UI;

public class InstructionButton : MonoBehaviour
{
    private bool instructionsOpen;
    public GameObject instructions;
    private Button b;
    public GameObject tl;
    public GameObject br;
    // Start is called before the first frame update
    void Start()
    {
        b = GetComponent<Button>();
    }

    public void OpenInstructions()
    {
        instructionsOpen = true;
        instructions.SetActive(true);
        // The button stays disabled until an outside click closes the panel.
        b.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Vector2 p = GameObject.Find("Main Camera").GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition);
            // tl gives the left and top edges, br the right and bottom; a click past any edge
            // counts as outside, while clicks inside leave the panel open.
            if (p.x < tl.transform.position.x || p.x > br.transform.position.x || p.y > tl.transform.position.y || p.y < br.transform.position.y)
            {
                if (instructionsOpen)
                {
                    instructions.SetActive(false);
                    instructionsOpen = false;
                    b.enabled = true;
                }
            }
        }
    }
}
