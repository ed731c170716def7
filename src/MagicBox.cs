using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The arena's magic box: shows the run's coins when collected, and opens when the arena is won.
/// </summary>
public class MagicBox : MonoBehaviour {

	public Text scoreLabel;

	public void DisplayScore(int score)
	{
		scoreLabel.text = score.ToString();
	}

	//Called by message from PlayerHandler.GameWin.
	void AnimateBox()
	{
		GetComponent<Animator>().SetBool("Open", true);
	}
}
