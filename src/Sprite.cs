using System;

using UnityEngine;

/// <summary>
/// Possible modes for sub-item selection on mouse click.
/// </summary>
public enum AudioPickSubItemMode
{
	//! <summary> sub-item selection on mouse click is disabled. </summary>
	Disabled,
	/// <summary>
	/// Each time the mouse is clicked a random item is picked.
	/// Items could be played twice in a row for this mode.
	/// </summary>
	Random,
	/// <summary> Each time the mouse is clicked a random item is picked. But a item is not played the same time twice in a row.</summary>
	RandomNotSameTwice,
	/// <summary> With each click on mouse the next item is selected.</summary>
	Sequence,
	/// <summary> The first sub-item is picked at random. With each following click on the mouse,the next sub-item is played as with the Sequence mode.</summary>
	SequenceWithRandomStart,
	/// <summary> All sub-items are triggered at once in the order they are listed in the sub-items array ignoring probability. Works with Audio Pick Sub Item.</summary> 
	AllSimultaneously,
	/// <summary> Two (two sub-item pairs at same time) items are played simultaneously for each click / touch on the object. Works with Audio Pick Sub Item.</summary>
	TwoSimultaneously,
	/// <summary>The sequence mode that starts a loop with the first item instead of triggering the item with index 0 separately. Works with Audio Single Pick Item</summary>
	StartLoopSequenceWithFirst
}

/// <summary>
/// Possible sub-item types.
/// </summary>
public enum AudioSubItemType
{
	/// <summary>
	/// The values are implicit, with Clip as 0 and Item as 1. Unity stores enum fields as integers,
	/// so reordering or inserting values changes the meaning of saved data.
	/// </summary>
	Clip,
	Item
}

/// <summary>
/// This interface is for script that need to get the base
/// class type when looking up component in the 
/// <see cref="AudioManager"/>
/// </summary>
public interface IRegisteredComponent
{
	/// <summary>
	/// Gets the type of the registered component.
	/// </summary>
	System.Type GetRegisteredComponentBaseClassType();
}
