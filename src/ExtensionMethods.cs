using UnityEngine;
using System.Collections.Generic;

public static class ExtensionMethods 
{
	/// <summary>
	/// The z component is dropped.
	/// </summary>
	public static Vector2 ToVectorTwo(this Vector3 vec)
	{
		return new Vector2 (vec.x, vec.y);
	}

	public static Vector3 ToVectorThree(this Vector2 vec)
	{
		return new Vector3 (vec.x, vec.y, 0.0f);
	}
	
	/// <summary>
	/// Searchs for a transform within an entire hierarchy by name. 
	/// !! Warning !!: Because this function uses recurrsion, it shouldn't be used much due to speed.
	/// </summary>
	/// <returns>The child's transform component.</returns>
	/// <param name="target">Target.</param>
	/// <param name="name">The name of the game object to search for</param>
	public static Transform Search(this Transform target, string name)
	{
		if(target.name == name) 
			return target;
			
		for(int i = 0; i < target.childCount; ++i)
		{
			Transform result = Search(target.GetChild(i), name);
			
			if(result != null)
				return result;
		}

		return null;
	}
	
	/// <summary>
	/// Fisher-Yates shuffle in place. Random.Range with ints excludes the upper bound, so n+1 lets
	/// k equal n. Lists with 0 or 1 items are left unchanged.
	/// </summary>
	public static void Shuffle<T>(this IList<T> list)  
	{  
	    int n = list.Count;  
	    while (n > 1) {  
	        n--;  
	        int k = UnityEngine.Random.Range(0, n+1);  
	        T value = list[k];  
	        list[k] = list[n];  
	        list[n] = value;  
	    }  
	}
}
