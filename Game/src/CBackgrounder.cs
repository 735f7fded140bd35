/*
 * Marks a background object with a bgType name, empty until set.
 */
using UnityEngine;

public class CBackgrounder : MonoBehaviour
{
	public string bgType = string.Empty;
}
