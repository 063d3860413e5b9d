/*
 * A tangle type whose reaction to losing all its children is empty.
 */
using UnityEngine;

public class DefaultSmallTangle : Tangle {

	protected override void AllChildsDestroyed(){
	}
}
