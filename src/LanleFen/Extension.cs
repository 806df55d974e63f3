/*
 * Matches only a constructed List<T>; IList<T>, arrays and classes derived from List<T> return
 * false.
 */
using System;
using System.Collections.Generic;

namespace LanleFen
{
	public static class Extension
	{
		public static bool IsGenericList(this Type oType)    
		{      
			return (oType.IsGenericType && (oType.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>)));   
		}
	}
}
