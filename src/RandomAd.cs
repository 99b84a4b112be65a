using UnityEngine;

/// <summary>
/// House ad: picks one of the eight promoted games when it starts; GamePlay.AD1 opens the picked one.
/// </summary>
public class RandomAd : MonoBehaviour {
    public static int AdNumber;
    public static bool AdLoaded;

    void Start() {
        AdNumber = Random.Range(0, 8);
        AdLoaded = true;
    }
}
