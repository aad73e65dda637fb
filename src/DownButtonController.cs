/*
 * Only stores a RooftopTetris reference and has no behaviour.
 */
using UnityEngine;

public class DownButtonController: MonoBehaviour
{
	public RooftopTetris mainScript;
}
