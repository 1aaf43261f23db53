/*
 * Shows one value from UIScreenManager's data store in a Text label and updates it whenever that
 * key changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_LabelUpdater : MonoBehaviour
{
	public string dataKey;
	public string defaultString;
	
	Text myLabel;
	// Use this for initialization
	void Start () 
	{
		myLabel = GetComponent<Text>();
		// Subscribing delivers the stored value at once if the key exists; this relies on
		// UIScreenManager's Awake having set its instance.
		UIScreenManager.Instance().SubscribeToDataUpdate(DataUpdated, dataKey);
	}
	
	void DataUpdated(string key, System.Object value)
	{
		// The callback fires for every key, so other keys are ignored.
		if(key == dataKey)
		{
			if (!string.IsNullOrEmpty(defaultString))
			{
				// defaultString is a format string, so Score: {0} with 12 gives Score: 12.
				myLabel.text = string.Format(defaultString, value);
			}
			else
			{
				myLabel.text = string.Empty + value;
			}
		}
	}
}
