using UnityEngine;

/// <summary>
/// Marks a music source, which pausing and game over leave playing.
/// </summary>
public class Soundtracks : MonoBehaviour {

}
