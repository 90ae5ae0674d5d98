// Stand-in for the FPS-counter asset that EasyFpsCounter holds; nothing calls a member of it.
using UnityEngine;

public class EasyFps : MonoBehaviour { }
