using UnityEngine;

/// <summary>
/// Level sound on the GamePlay object: sound_ starts its AudioSource, muteSound flips its mute.
/// </summary>
public class soundControll : MonoBehaviour {

    public void sound_() {
        GetComponent<AudioSource>().Play();
    }

    public void muteSound() {
        AudioSource audio = GetComponent<AudioSource>();
        audio.mute = !audio.mute;
    }
}
