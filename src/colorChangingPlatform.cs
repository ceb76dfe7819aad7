/*
 * A platform that cycles between white and black on a timer, with each step lasting changingTime
 * seconds. States 0 and 2 are the walkable white and black phases. States 1 and 3 are transitions
 * in which the platform cannot be walked on, its colour blends between the two materials and the
 * "Platshift" sound parameter is pulsed. platformColor changes only when a walkable phase begins.
 */
using UnityEngine;
using System.Collections;

public class colorChangingPlatform : Platform {
	
	public float changingTime;
	private float lastChangeTime;
	// 0 = platform is white, 1 = platform is gets black , 2 = platform is black, 3 = platform get white
	private int changeIndex;

	public Material whiteMaterial;
	public Material blackMaterial;

	public FMODUnity.StudioEventEmitter soundEmitter;

	
	/// <summary>
	/// Default values for a new component; a changingTime of 2 means a full cycle of four states
	/// takes 8 seconds.
	/// </summary>
	public colorChangingPlatform(){
		changingTime = 2.0f;
		lastChangeTime = 0.0f;
		changeIndex = 0;

	}
	
		
	void OnEnable(){
		base.OnEnable();
		// Starting the timer at enable makes the first state last a full changingTime.
		lastChangeTime = Time.time;
	}


	// Update is called once per frame
	void Update () {

		if(blackMaterial == null || whiteMaterial == null){
			return;
		}		


		// we wait "lastChangeTime + changingTime" until we go in the next state
		if(lastChangeTime + changingTime <= Time.time && !hited){
			// While hited is set, the state never advances; the lerp branch below keeps running,
			// and since Mathf.Lerp clamps its t to 1, a transition colour then stays at the 0.85
			// blend.
			if(changeIndex == 3){
				platformColor = Player.ColorEnum.white;
				renderComp.material.color = whiteMaterial.color;
				isWalkable = true;
				changeIndex = 0;
				lastChangeTime = Time.time;
			}else if(changeIndex == 0){
                PlateShift(0f);
                renderComp.material.color = whiteMaterial.color;
                isWalkable = false;
				changeIndex = 1;
				lastChangeTime = Time.time;
			}else if(changeIndex == 1){
				platformColor = Player.ColorEnum.black;
				renderComp.material.color = blackMaterial.color;
				isWalkable = true;
				changeIndex = 2;
				lastChangeTime = Time.time;
			}else if(changeIndex == 2){
                PlateShift(3f);
                isWalkable = false;
                renderComp.material.color = blackMaterial.color;
				changeIndex = 3;
				lastChangeTime = Time.time;
			}

		// this is the lerping part
		}else if(Time.time > lastChangeTime){ 
			if(changeIndex == 1){

				// Elapsed time is mapped to a blend from 0.15 to 0.85: with changingTime 2, one
				// second in gives 0.5.
				float value = Mathf.Lerp(0.15f, 0.85f, ((Time.time - lastChangeTime) / changingTime));
				Color newColor = Color.Lerp(whiteMaterial.color, blackMaterial.color, value);
				renderComp.material.color = newColor;
			}else if(changeIndex == 3){

				float value = Mathf.Lerp(0.15f, 0.85f, ((Time.time - lastChangeTime) / changingTime));
				Color newColor = Color.Lerp(blackMaterial.color, whiteMaterial.color, value);
				renderComp.material.color = newColor;
			}
		}
	}

    /// <summary>
    /// Sets "Platshift" to the given value, and a coroutine puts it back to 1.5 after 0.1 seconds;
    /// in states 0 and 2 Update calls this once per transition.
    /// </summary>
    public void PlateShift(float value)
    {
        if (soundEmitter != null)
        {
            soundEmitter.SetParameter("Platshift", value);
        }
        StartCoroutine(SetPlateShiftBack());
    }

    IEnumerator SetPlateShiftBack()
    {
        yield return new WaitForSeconds(0.1f);

        if (soundEmitter != null)
        {
            soundEmitter.SetParameter("Platshift", 1.5f);
        }
    }
}
