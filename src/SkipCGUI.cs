/*
 * Calls overCg on the interface's mInf whenever SkipCG is invoked.
 */
using UnityEngine;
using Union.UI;
using BRAREDORInterface = LTUIInterface;

public class SkipCGUI : MonoBehaviour
{
	public void SkipCG()
	{
		BRAREDORInterface.instance.mInf.overCg();
	}
}
