using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Level clock on the HUD's time Text, so it runs only while the HUD shows: counts the seconds left down while
/// the level plays and offers more time when they run out.
/// </summary>
public class timer : MonoBehaviour {
    public static float timeLeft;
    public static int currentLevel;

    void Update() {
        if (!GamePlay.GameStart || timeLeft <= 0)
            return;
        timeLeft -= Time.deltaTime;
        if (timeLeft <= 0) {
            timeLeft = 0;
            GamePlay player_State = (GamePlay)FindObjectOfType(typeof(GamePlay));
            player_State.getMoreTimePanel();
        }
        GetComponent<Text>().text = (int)timeLeft + string.Empty;
    }
}
