/*
 * A behaviour whose Awake is empty, so attaching it does nothing.
 */
using UnityEngine;


public class PGSController : MonoBehaviour
{
	private void Awake()
	{
	}
}
