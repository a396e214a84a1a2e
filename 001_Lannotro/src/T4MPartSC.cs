/*
 * An empty MonoBehaviour with no members, so it carries only its type.
 */
using UnityEngine;

public class T4MPartSC : MonoBehaviour {

}
