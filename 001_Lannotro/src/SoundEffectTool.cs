/*
 * Spawns the objects in golist one by one: the i-th appears once 0.5·i seconds have passed, at (i,
 * i, i), and its Animator integer "state" is set to aniState[i]. aniState needs an entry for each
 * object.
 */
using UnityEngine;

public class SoundEffectTool : MonoBehaviour {

	public GameObject[] golist;
	private int currentIndex = 0;
	private float tmInterval=0.0f;
	public  int[] aniState;
	public SoundEffectTool()
	{
	}
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		if(currentIndex>=golist.Length)
			return;

		tmInterval+=Time.deltaTime;

		if(tmInterval>=0.5f*(currentIndex))
		{

			GameObject go=(GameObject)GameObject.Instantiate(golist[currentIndex],Vector3.one*currentIndex,Quaternion.identity);
			Animator animator=go.GetComponent<Animator>();
		
			animator.SetInteger("state",aniState[currentIndex]);

			currentIndex++;

		}

	
	}
}
