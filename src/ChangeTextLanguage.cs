using UnityEngine;
using UnityEngine.UI;

public class ChangeTextLanguage : MonoBehaviour {

	private Text textComp;
	public ToolTipTrigger toolTipTriggerComp;
	public BasicUI basicUIComp;

	public string[] texts; 

	/// <summary>
	/// A tooltip trigger provides the text; without one the BasicUI's locked level label is
	/// refreshed for the current language.
	/// </summary>
	void OnEnable(){
		textComp = (Text)gameObject.GetComponent(typeof(Text));


		// this is for the levelIndicator text
		if(textComp != null && toolTipTriggerComp != null){
			textComp.text = toolTipTriggerComp.texts[GlobalVariables.languagesIndex];
		}else if(basicUIComp != null){
			basicUIComp.UpdateLevelLoadButton();
		}
	}
	
	// Update is called once per frame
	void Update () {

		// this is for static text, where we can put all strings in the inspector
		if(textComp != null && toolTipTriggerComp == null && texts.Length == GlobalVariables.languages.Length){
			textComp.text = texts[GlobalVariables.languagesIndex];
		}
	}
}
