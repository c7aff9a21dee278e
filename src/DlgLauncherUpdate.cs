/*
 * Dialog subclass with empty Start and Update that adds no behavior of its own.
 */
using UnityEngine;
using UnityEngine.UI;

using uTools;

public class DlgLauncherUpdate : Dialog
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
