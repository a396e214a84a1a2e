/*
 * Declares NgAtlas as a class with no members.
 */
using UnityEngine.Events;
using UnityEngine;
using UnityEngine.Networking;
using ICSharpCode.SharpZipLib.Zip;
public class NgAtlas
{

}
