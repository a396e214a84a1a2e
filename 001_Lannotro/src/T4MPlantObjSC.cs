/*
 * A memberless MonoBehaviour, so it adds nothing beyond its own type.
 */
using UnityEngine;

public class T4MPlantObjSC : MonoBehaviour {
	
}
