/*
 * Component declared with no members.
 */
using UnityEngine;
using com.sytelor;


public class DragPave:MonoBehaviour
{
   
}
