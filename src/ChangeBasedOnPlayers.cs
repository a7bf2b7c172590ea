using UnityEngine;

public class ChangeBasedOnPlayers : MonoBehaviour
{
    private SpriteRenderer sr;
    public Sprite twoPlayerSprite;
    public Sprite threePlayerSprite;
    // Start is called before the first frame update
    void Start()
    {
        // Sprites exist only for two and three players; any other count keeps the renderer's
        // existing sprite.
        sr = GetComponent<SpriteRenderer>();
        if(PlayersController.playersAmount == 2)
        {
            sr.sprite = twoPlayerSprite;
        }
        if(PlayersController.playersAmount == 3)
        {
            sr.sprite = threePlayerSprite;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
