/*
 * Tints this object's material: with a non-negative worldIndex it uses that world's main colour
 * from Scores, otherwise the current level colour from LevelData.
 */
using UnityEngine;

public class Base : MonoBehaviour {

	public int worldIndex = -1;


	void OnEnable(){
		SetMaterialColorToLevelColor();
	}

	public void SetMaterialColorToLevelColor(){
		if(worldIndex >= 0){
			this.gameObject.GetComponent<Renderer>().material.color = Scores.Instance.worlds[worldIndex].mainColor;
		}else{
			this.gameObject.GetComponent<Renderer>().material.color = LevelData.Instance.GetLevelColor();
		}
	}
}
