/*
 * Binary searches over a list already sorted by the given comparer, returning an insertion index
 * from 0 to Count.
 */
using System.Collections.Generic;

public static class ArrayBoundUtility {

public delegate int CompareDelegate<Value>(Value a, Value b);
    public delegate Value GetterDelegate<Obj,Value>(Obj obj);


    public static int LowerBound<T>(this IList<T> array, T value, IComparer<T> compare)
    {
        int first = 0, count = array.Count;
        
        while (count > 0)
        {
            int mid = count >> 1;
            int it = first + mid;

            // Finds the first index whose element is not less than value; for 1,3,3,5 and value 3
            // the halving ends with first at 1.
            if (compare.Compare(value, array[it]) <= 0)
            {
                count = mid;
            }
            else
            {
                first = it + 1;
                count -= mid + 1;
            }
        }

        return first;
    }

    public static int LowerBound<T>(this IList<T> array, T value)
    {
        return LowerBound<T>(array, value, Comparer<T>.Default);
    }

    public static int UpperBound<T>(this IList<T> array, T value, IComparer<T> compare = null) 
    {
        if(compare == null){
            compare = Comparer<T>.Default;
        }
        int first = 0;
        int count = array.Count;
        while (count > 0)
        {
            int mid = count >> 1;
            int it = first + mid;

            // Strict less-than steps past equal elements, giving the first index whose element is
            // greater; for 1,3,3,5 and value 3 it returns 3.
            if (compare.Compare(value, array[it]) < 0)
            {
                count = mid;
            }
            else
            {
                first = it + 1;
                count -= mid + 1;
            }
        }

        return first;
    }
}
