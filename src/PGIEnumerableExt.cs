/*
 * Index-based list helpers: loops that can stop early through a ref flag, filtering, taking,
 * reversing, sums with or without a selector, an in-place shuffle, and random picks that skip
 * given values or positions. Every method that returns a list builds a new List and leaves the
 * source untouched, except PGShuffle, which reorders the caller's list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public static class PGIEnumerableExt
{
	#region Each
	
	/// <summary>
	/// The callback sets doBreak to true to stop the loop after the current element.
	/// </summary>
	public delegate void PGEachActionIterate<T>(T value, int i, ref bool doBreak);
	
	public delegate void PGEachAction<T>(T value, ref bool doBreak);
		
	public static void PGEach<T>(this IList<T> source, Action<T> action)
	{
		for(int i=0; i<source.Count; ++i)
		{
			action(source[i]);
		}
	}
	
	/// <summary>
	/// This variant uses foreach, so it accepts any IEnumerable and not only an indexed list.
	/// </summary>
	public static void PGDEach<T>(this IEnumerable<T> source, Action<T> action)
	{
		foreach(T item in source)
		{
			action(item);	
		}
	}
	
	public static void PGEach<T>(this IList<T> source, PGEachAction<T> action)
	{	
		var doBreak = false;
		for(int i=0; i<source.Count; ++i)
		{
			action(source[i], ref doBreak);
			if(doBreak)
			{
				break;
			}
		}
	}
	
	public static void PGEach<T>(this IList<T> source, Action<T, int> action)
	{
		for(int i=0; i<source.Count; ++i)
		{
			action(source[i], i);
		}
	}
	
	public static void PGEach<T>(this IList<T> source, PGEachActionIterate<T> action)
	{
		var doBreak = false;
		for(int i=0; i<source.Count; ++i)
		{
			action(source[i], i, ref doBreak);
			if(doBreak)
			{
				break;
			}
		}
	}

	#endregion Each
	
	#region Where
	
	public static IList<T> PGWhere<T>(this IList<T> source, Func<T, bool> predicate)
	{
		var result = new List<T>();
		
		for(int i=0; i<source.Count;++i)
		{	
			if(predicate(source[i]))
			{
				result.Add(source[i]);	
			}
		}
		
		return result;
	}
	
	public static IList<T> PGTake<T>(this IList<T> source, int count)
	{
		var result = new List<T>();
		
		// Reads source[i] for every i below count, so count must not exceed source.Count.
		for(int i=0; i<count; ++i)
		{
			result.Add(source[i]);	
		}
		
		return result;
	}
	
	public static IList<T> PGTakeWhile<T>(this IList<T> source, Func<T, bool> predicate)
	{		
		var result = new List<T>();
		
		// Stops at the first element that fails, so later matches are not included; this differs
		// from PGWhere.
		for(int i=0; i<source.Count; ++i)
		{	
			if(predicate(source[i]))
			{
				result.Add(source[i]);	
			}
			else
			{
				break;	
			}
		}
		
		return result;
	}
	
	public static T PGFirstOrDefault<T>(this IList<T> list)
	{
		// A null list or an empty one both give default(T), for example null or 0.
		if (list != null) {
			return list.Count > 0 ? list[0] : default(T);
		}
		return default(T);
	}
	
	public static T PGLastOrDefault<T>(this IList<T> list)
	{
		// Unlike PGFirstOrDefault, this needs a non-null list.
		return list.Count > 0 ? list[list.Count - 1] : default(T);
	}
	
	public static IList<T> PGReverse<T>(this IList<T> source)
	{
		var result = new List<T>();
		
		for(int i=source.Count-1; i>=0; --i)
		{
			result.Add(source[i]);	
		}
		
		return result;
	}
	
	public static int PGCount<T>(this IList<T> source)
	{	
		return source.Count;
	}

	/// <summary>
	/// T does not appear in the parameters, so it cannot be inferred, and callers name it
	/// explicitly.
	/// </summary>
	public static int PGSum<T>(this IList<int> source)
	{
		int result = 0;
		for(int i=0; i<source.Count;i++){
			result += source[i];
		}
		return result;
	}

	public static float PGSum<T>(this IList<float> source)
	{
		float result = 0;
		for(int i=0; i<source.Count;i++){
			result += source[i];
		}
		return result;
	}

	#endregion Where

	#region Math sum

	public static int PGSum<T>(this IList<T> source, Func<T, int> selector)
	{
		int result = 0;
		for(int i=0; i<source.Count;i++){
			result += selector(source[i]);
		}
		return result;
	}
	
	public static float PGSum<T>(this IList<T> source, Func<T, float> selector)
	{
		float result = 0;
		for(int i=0; i<source.Count;i++){
			result += selector(source[i]);
		}
		return result;
	}

	#endregion Math sum

	#region Shuffle

	public static void PGShuffle<T>(this IList<T> list)  
	{  
		// A new Random is created on every call, and the order is not reproducible from a seed.
		System.Random rng = new System.Random();
		
		int n = list.Count;  
		// This is a Fisher–Yates shuffle from the end. For 3 items, n = 2 swaps index 2 with a
		// random index in 0..2, then n = 1 swaps index 1 with one in 0..1.
		while (n > 1) {  
			n--;  
			int k = rng.Next(n + 1);  
			T value = list[k];  
			list[k] = list[n];  
			list[n] = value;  
		}  
	}

	#endregion Shuffle

	#region ListConvert

	public static List<T> PGToList<T>(this IEnumerable<T> source){
		List<T> ret = new List<T> ();
		ret.AddRange (source);
		return ret;
	}

	public static int PGListRandomExcludeValues(this IEnumerable<int> source, params int[] ext)
	{
		List<int> exList = ext.PGToList<int>();
		List<int> l = new List<int> ();
		
		foreach(int e in source){
			if(!exList.Contains(e))
				l.Add(e);
		}
		
		// Range with int arguments excludes the upper bound. For source {1, 2, 3} with ext {2},
		// the result is 1 or 3. If every value is excluded, l is empty and l[0] throws.
		int i = UnityEngine.Random.Range (0, l.Count);
		return l [i];
	}

	public static int PGListRandomExcludeIndex(this IList<int> source, params int[] ext)
	{
		List<int> exList = PGToList(ext);
		List<int> filtered = new List<int> ();
		int idx = 0;
		foreach(int i in source){
			// The filter compares positions, not values. For source {10, 20, 30} with ext {0}, the
			// result is 20 or 30.
			if(!exList.Contains(idx))
				filtered.Add(idx);
			idx++;
		}
		int selected = UnityEngine.Random.Range (0, filtered.Count);
		return source [filtered [selected]];
	}

	#endregion ListConvert
}
