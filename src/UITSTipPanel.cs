using UnityEngine;
using UnityEngine.UI;

public class UITSTipPanel : MonoBehaviour {

	public Text tipText;

	/// <summary>
	/// Shows the localized text of the key, e.g. "BuyOverTip" after the hints are bought.
	/// </summary>
	public void SetTipString (string key)
	{
		tipText.text = LocalizationService.Instance.GetTextByKey (key);
	}
}
