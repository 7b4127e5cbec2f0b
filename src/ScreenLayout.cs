/*
 * Component whose only method, Start, does nothing.
 */
using UnityEngine;

public class ScreenLayout : MonoBehaviour {

	void Start () {
	
	}
	
}
