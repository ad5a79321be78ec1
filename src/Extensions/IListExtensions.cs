/*
 * Sorts any IList<T> in place with an object comparison by wrapping it in a non-generic ArrayList
 * adapter.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace DeckShelf.Extensions
{
	internal static class IListExtensions
	{
		internal static void Sort<T>(this IList<T> list, Comparison<object> comparison)
		{
			ArrayList.Adapter((IList)list).Sort(Comparer<object>.Create(comparison));
		}
	}
}
