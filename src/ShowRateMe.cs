using UnityEngine;

public class ShowRateMe : MonoBehaviour {
	
	/// <summary>
	/// Opens the rating dialogue.
	/// </summary>
	public void Action() {
		RateMeDialog.Instance.AskRate();
	}
}
