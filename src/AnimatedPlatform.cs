/*
 * A platform whose shape follows an Animator: every frame it reads the current state on layer 0
 * and, from that state's name, sets platformShape, which of the two renderers is visible and
 * whether the platform can be walked on. In the two transition states the platform is not walkable
 * and the sound emitter's "Platshift" parameter is pulsed. Once the inherited hited flag is set,
 * Update raises the animator's "hited" bool, and ReactivateAnimation lowers it again.
 */
using UnityEngine;
using System.Collections;

public class AnimatedPlatform : Platform {
	public Animator animatorCont;
	public Renderer cubeMeshRenderer;

	public FMODUnity.StudioEventEmitter soundEmitter;

	void OnEnable(){
		SetCubeMaterialColorToLevelColor();
		base.OnEnable();
	}
	
	// Update is called once per frame
	void Update () {
		if(animatorCont){
			if (animatorCont.GetCurrentAnimatorStateInfo(0).IsName("cubeMode")){
				platformShape = Player.ShapeEnum.cube;
				renderComp.enabled = false;
				cubeMeshRenderer.enabled = true;
				isWalkable = true;
			}else if (animatorCont.GetCurrentAnimatorStateInfo(0).IsName("sphereMode")){
				platformShape = Player.ShapeEnum.sphere;
				renderComp.enabled = true;
				cubeMeshRenderer.enabled = false;
				isWalkable = true;
			}else if (animatorCont.GetCurrentAnimatorStateInfo(0).IsName("SphereToCube")){
                // This runs on every frame spent in this state, so each frame sets the parameter
                // again and starts another reset coroutine.
                PlateShift(0f);
                isWalkable = false;
				renderComp.enabled = true;
				cubeMeshRenderer.enabled = false;
			}else if (animatorCont.GetCurrentAnimatorStateInfo(0).IsName("CubeToSphere")){
                PlateShift(3f);
                isWalkable = false;
				renderComp.enabled = true;
				cubeMeshRenderer.enabled = false;
			}

			if(hited){
				// Checking the bool first means SetBool is called only on the frame it changes,
				// not on every frame while the platform stays hit.
				if(!animatorCont.GetBool("hited")){		
					animatorCont.SetBool("hited", true);				
				}
			}
		} 
	}

	public void ReactivateAnimation(){
		// Does nothing unless the platform was hit, so a second call cannot move it up again.
		if(!hited){
			return;
		}

		hited = false;
		isWalkable = true;
		MoveUp();

		if(animatorCont){
			animatorCont.SetBool("hited", false);
		}
	}

	void SetCubeMaterialColorToLevelColor(){
		if(cubeMeshRenderer != null){
			Material [] mats = cubeMeshRenderer.materials;
			// Only the material at hitedMaterialIndex is tinted, using the colour from the object
			// tagged levelData; the edited array is then assigned back to the renderer.
			mats[hitedMaterialIndex].color = GameObject.FindGameObjectWithTag("levelData").GetComponent<LevelData>().levelColor;
			cubeMeshRenderer.materials = mats;
		}


	}

    /// <summary>
    /// Sets "Platshift" to the given value, and a coroutine puts it back to 1.5 after 0.1 seconds.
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
