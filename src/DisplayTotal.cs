using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On the game-over canvas: shows the run's total in its Text.
/// </summary>
public class DisplayTotal : MonoBehaviour {

	public void Display(int total)
	{
		GetComponent<Text>().text = total.ToString();
	}
}
