using UnityEngine;

public class ShowRateMe : MonoBehaviour {
	
	/// <summary>
	/// Opens the rating dialogue with debug mode off.
	/// </summary>
	public void Action() {
		RateMePlugin.RateMeModule.Instance.ShowDialogue(isDebug: false);
	}
}
