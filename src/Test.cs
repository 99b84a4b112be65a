using UnityEngine;

public class Test : MonoBehaviour
{
 
    // Use this for initialization
    GamePlay player_State;
    /// <summary>
    /// Switches the level controller into the car phase as soon as this object starts.
    /// </summary>
    void Start()
    {
        player_State = (GamePlay)FindObjectOfType(typeof(GamePlay));
        player_State.activeCarControll();
    }   
    // Update is called once per frame
    void Update()
    {
 
    }
}
