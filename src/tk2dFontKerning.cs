/*
 * Serializable record holding two ints, c0 and c1, and a float amount.
 */
using System;

[Serializable]
public class tk2dFontKerning
{
    public int c0;
    public int c1;
    public float amount;
}
