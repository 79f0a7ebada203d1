/*
 * An empty MonoBehaviour with no fields or behaviour of its own.
 */
using UnityEngine;
using com.sytelor;

public class HomeViewControl : MonoBehaviour {
	
}
