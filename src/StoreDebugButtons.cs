/*
 * Empty Unity component; attaching it adds no behavior of its own.
 */
using UnityEngine;

public class StoreDebugButtons : MonoBehaviour
{
}
