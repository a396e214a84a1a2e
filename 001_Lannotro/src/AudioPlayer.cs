/*
 * Plays one sound each time the animator enters this state. Entering resets a timer, and each
 * update adds the frame time until delay is reached. A prefab is then cloned and passed to
 * ioo.audioManager.PlaySoundObj with the animator's object and a random pitch. isPlaying blocks
 * further sounds until the state exits.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioPlayer : StateMachineBehaviour {

	private const string audiopath = "Assets/Prefabs/audio/";

    public GameObject go;

    public float delay;

    [SerializeField]
    public List<GameObject> goList;

    public float minPitch = 1.0f;
    public float maxPitch = 1.0f;

	float totalTm = 0f;
	bool palyaudio;
	bool isPlaying;
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
		totalTm = 0;
		palyaudio = true;
	}

	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		// go must be set even when goList supplies the prefab; with no go the state stays silent.
		if (!go || !palyaudio || isPlaying)
			return;
		
		totalTm += Time.deltaTime;
		if (totalTm >= delay) {
            GameObject newObj;
            if (goList.Count > 0)
            {
                
                // The integer overload of Random.Range excludes its upper bound, so with three
                // entries index is 0, 1 or 2.
                int index = UnityEngine.Random.Range(0, goList.Count);
                newObj = GameObject.Instantiate(goList[index]);
                // Instantiate adds "(Clone)" to the name, so the prefab's name is copied back.
                newObj.name = goList[index].name;

            }
            else
            {
                newObj = GameObject.Instantiate(go);
                newObj.name = go.name;
            }
			
			ioo.audioManager.PlaySoundObj(newObj, animator.gameObject, UnityEngine.Random.Range(minPitch,maxPitch));
			isPlaying = true;
		}
	}

	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		palyaudio = false;
		totalTm = 0f;
		isPlaying = false;
	}
}
