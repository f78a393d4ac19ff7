using UnityEngine;

/// <summary>
/// Holds methods with no callers in these files, so they are likely wired to animation events or
/// UI; renaming them can silently break that wiring.
/// </summary>
public class CamAnimTrigger : MonoBehaviour
{
    public GameObject GameControl;
    public GameObject player;
    public GameObject wings;

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        // Both lookups need objects named exactly "gameControl" and "Player"; a missing one leaves
        // the field null and the later call throws.
        GameControl = GameObject.Find("gameControl");
        player = GameObject.Find("Player");
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void PlayerStart()
    {
        GameControl.GetComponent<Menuscript>().PlayerActivator();
    }

    public void CanSkip()
    {
        player.GetComponent<MainEngine>().canSkip = true;
    }

    public void CantSkip()
    {
        player.GetComponent<MainEngine>().canSkip = false;
    }

    public void Skip()
    {
        player.GetComponent<MainEngine>().NextNext();
    }

    public void WingsOn()
    {
        // wings is never assigned here and must be set in the inspector.
        wings.active = true;
    }
}
