// Stand-in for the iTween plug-in's iTweenPath: a named list of world-space nodes set in the scene.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3>();
}
