using UnityEngine;

/// <summary>
/// On each parking spot: when the player's car enters it, the spot counts as parked and goes away.
/// </summary>
public class ParkingTrigger : MonoBehaviour {
    public static GameObject PlayerCar;

    void OnTriggerEnter(Collider other) {
        if (other.gameObject != PlayerCar)
            return;
        GamePlay player_State = (GamePlay)FindObjectOfType(typeof(GamePlay));
        player_State.enemyDown();
        player_State.LeveComplete();
        Destroy(gameObject);
    }
}
