using UnityEngine;

/// <summary>
/// Marks the canvas where near-miss points appear; PlayerHandler finds it by type.
/// </summary>
public class CanvasElements : MonoBehaviour {

}
