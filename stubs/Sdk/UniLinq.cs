// Stand-in for the UniLinq library (LINQ for Unity): its calls hand on to System.Linq.
using System.Collections.Generic;

namespace UniLinq
{
	public static class Enumerable
	{
		public static IEnumerable<T> Distinct<T>(this IEnumerable<T> source) { return System.Linq.Enumerable.Distinct(source); }
		public static IEnumerable<T> Distinct<T>(this IEnumerable<T> source, IEqualityComparer<T> comparer) { return System.Linq.Enumerable.Distinct(source, comparer); }
		public static List<T> ToList<T>(this IEnumerable<T> source) { return System.Linq.Enumerable.ToList(source); }
	}
}
