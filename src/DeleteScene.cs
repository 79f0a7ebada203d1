/*
 * Component whose only method, Start, is empty.
 */
using UnityEngine;

public class DeleteScene : MonoBehaviour {

	void Start () {
	
	}
}
