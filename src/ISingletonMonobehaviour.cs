/*
 * Contract for MonoBehaviours that report whether they act as singleton objects.
 */
using UnityEngine;

interface ISingletonMonoBehaviour  {
	bool isSingletonObject{ get; } 
}
