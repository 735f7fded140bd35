/*
 * Two flags that mark a platform as meat or as bouncing.
 */
using UnityEngine;

public class CPlatform : MonoBehaviour
{
	public bool isMeat;
	public bool isBouncingPlatform;
}
