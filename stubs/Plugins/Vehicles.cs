// Stand-ins for the engine's standard vehicle scripts, which GamePlay fetches by name and enables: plain behaviours
// that can be enabled; they do not drive.
using UnityEngine;

public class CarController : MonoBehaviour { }
public class CarAudio : MonoBehaviour { }
public class CarUserControl : MonoBehaviour { }
