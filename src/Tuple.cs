/*
 * A read-only pair of two values; the constructor is internal, so code outside the assembly builds
 * pairs with Tuple.New, which infers both types.
 */
using UnityEngine;

public class Tuple<T1, T2>
{
    public T1 First { get; private set; }
    public T2 Second { get; private set; }
    internal Tuple(T1 first, T2 second)
    {
        this.First = first;
        this.Second = second;
    }
}

public static class Tuple
{
    public static Tuple<T1, T2> New<T1, T2>(T1 first, T2 second)
    {
        return new Tuple<T1, T2>(first, second);
    }
}
