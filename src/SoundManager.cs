/*
 * Drives FMOD Studio event parameters and bus volumes through one music emitter and one
 * sound-effects emitter, reached by other scripts through the static Instance. Most public methods
 * signal a game event by setting one named parameter on soundEmitter, and they do nothing while
 * that emitter is unassigned. Background music variation is picked at random.
 * ChangeBackGroundMusicValues sets some parameters at once and hands the rest to a coroutine that
 * applies them one second apart. Tooltip sounds set a value that a short coroutine later resets.
 */
using UnityEngine;
using System.Collections;

public class SoundManager : MonoBehaviour {
	
    /// <summary>
    /// Holds whichever SoundManager was enabled most recently, and callers check it for null before
    /// use.
    /// </summary>
    public static SoundManager Instance;
    public FMODUnity.StudioEventEmitter musicEmitter;
    public FMODUnity.StudioEventEmitter soundEmitter;

    private Coroutine musicValuesRoutine;


    void OnEnable()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
		// Picks a fresh random music setup every time the manager is enabled.
		ChangeBackGroundMusicValues(0);	
    }

    public void UpdateVolume()
    {
		// Volumes go to the FMOD buses fetched by path rather than to the emitters, but both
		// emitters must still be assigned for anything to change.
		if (soundEmitter != null && musicEmitter != null) 
		{
			Debug.Log ("updae Sound volume");			
			Debug.Log ("Sound volume " + GlobalVariables.soundFXVolume);
			Debug.Log ("Music volume " + GlobalVariables.musicVolume);
			FMODUnity.RuntimeManager.GetBus ("bus:/Sound").setVolume(GlobalVariables.soundFXVolume);
			FMODUnity.RuntimeManager.GetBus ("bus:/Music").setVolume(GlobalVariables.musicVolume);
		}
    }

    public void ChangeBackGroundMusicValues(int worldIndex)
    {
		if (musicEmitter != null)
		{			
			// Random.Range with int bounds excludes the maximum, so each of these four switches is
			// 0 or 1.
			int loopOn = UnityEngine.Random.Range(0,2);
			musicEmitter.SetParameter("Loop On", loopOn);
		
			int toA = UnityEngine.Random.Range(0,2);
			musicEmitter.SetParameter("toA", toA);
			int to1B = UnityEngine.Random.Range(0,2);
			musicEmitter.SetParameter("to1B", to1B);
			int toC = UnityEngine.Random.Range(0,2);
			musicEmitter.SetParameter("toC", toC);

			// r1, r3 and r4 fall in 1..3 and r2 in 1..4.
			int r1 = UnityEngine.Random.Range(1,4);
			int r2 = UnityEngine.Random.Range(1,5);
			int r3 = UnityEngine.Random.Range(1,4);
			int r4 = UnityEngine.Random.Range(1,4);
			
			// zero falls in 0..4. A value of 0 leaves all four nonzero, and 1 to 4 zeroes the
			// matching r, so at most one of them becomes 0; for example, zero = 3 sets r3 to 0.
			int zero = UnityEngine.Random.Range(0,5);

			if (zero > 0)
			{
				if (zero == 1)
					r1 = 0;
				if (zero == 2)
					r2 = 0;
				if (zero == 3)
					r3 = 0;
				if (zero == 4)
					r4 = 0;
			}

			musicEmitter.SetParameter("RND1",r1);

			// Stopping the earlier run keeps it from later overwriting RND2 to RND4 with values
			// from a previous selection.
			if (musicValuesRoutine != null)
				StopCoroutine(musicValuesRoutine);
			musicValuesRoutine = StartCoroutine(ChangeRandomMusicValuesOverTime(r2,r3,r4));
		}
    }
        
    /// <summary>
    /// Applies RND2, RND3 and RND4 at roughly 1, 2 and 3 seconds after being started.
    /// </summary>
    IEnumerator ChangeRandomMusicValuesOverTime(int r2 , int r3 , int r4)
    {			
		yield return new WaitForSeconds(1);
		musicEmitter.SetParameter("RND2",r2);
		yield return new WaitForSeconds(1);
		musicEmitter.SetParameter("RND3",r3);
		yield return new WaitForSeconds(1);
		musicEmitter.SetParameter("RND4",r4);        	 
    }

    public void SetMusicTimerValue(float currentTime ,float maxTime)
    {		
		if (musicEmitter != null)
		{			
			// TimerOver is the fraction of time remaining. For example, currentTime 30 and maxTime
			// 120 give 0.75, and the value reaches 0 when currentTime equals maxTime.
			musicEmitter.SetParameter("TimerOver",(maxTime - currentTime)/maxTime);   
		}
    }

    public void Jump(float value)
    {
		if (soundEmitter != null)
		{
			soundEmitter.SetParameter ("Vib", value);
		}
    }

    public void LevelStart()
    {
		if (soundEmitter != null)
		{
			soundEmitter.SetParameter ("LevelStart", 1.0f);
		}
    }

    public void Shift(string name)
    {
		if (soundEmitter != null)
		{
			// The parameter name comes from the caller, and it is set to 1.
			soundEmitter.SetParameter (name, 1.0f);
		}
    }
        
    public void Win()
    {
		if (soundEmitter != null)
		{
			soundEmitter.SetParameter ("Win", 1.0f);
		}
    }
        
    public void Complete(float score)
    {
		if (soundEmitter != null)
		{
			// Thresholds are checked in order, so a later one overrides an earlier one. A score up
			// to 0.4 gives 1, above 0.4 up to 0.7 gives 2, and above 0.7 gives 3; for example, 0.5
			// gives 2.
			float v = 1.0f;
			if (score > 0.4)
				v = 2.0f;
			if (score > 0.7)
				v = 3.0f;
			soundEmitter.SetParameter ("Complete", v);
		}
    }

    public void SetWinBack()
    {
		if (soundEmitter != null)
		{
			// Resets the Complete parameter that Complete sets.
			soundEmitter.SetParameter ("Complete", 0.0f);
		}
    }

    public void Wrong()
    {
		if (soundEmitter != null)
		{
			soundEmitter.SetParameter ("Wrong", 1.0f);
		}
    }

    public void ColorSwitch()
    {
		if (soundEmitter != null)
		{
			soundEmitter.SetParameter ("Color Switch", 1.0f);
		}
    }
        
    public void PillarRise()
    {
		if (soundEmitter != null)
		{
			soundEmitter.SetParameter ("Pillar rise", 1.0f);
		}
    }
        
    public void PillarFall()
    {
		if (soundEmitter != null)
		{
			soundEmitter.SetParameter ("Pillar Fall", 1.0f);
		}
    }

    public void ClickSound()
    {
		if (soundEmitter != null)
		{
			soundEmitter.SetParameter ("Click", 1.0f);
		}
    }

    public void LevelLockedSound()
    {
		if (soundEmitter != null)
		{
			soundEmitter.SetParameter ("LevelLocked", 1.0f);
		}
    }
        
    public void ToolTipInfoInOut(float value)
    {
		if (soundEmitter != null)
		{
			soundEmitter.SetParameter ("InfoInOut", value);
		}

		// The reset coroutine starts even without an emitter, because it checks the emitter again
		// itself.
		StartCoroutine (SetToolTipSoundBack ());
    }

    IEnumerator SetToolTipSoundBack()
    {
		// After 0.1 s, InfoInOut returns to 1.5 whether the caller passed 3 for show or 0 for
		// hide.
		yield return new WaitForSeconds(0.1f);
		if (soundEmitter != null)
		{
			soundEmitter.SetParameter ("InfoInOut", 1.5f);
		}
    }
}
