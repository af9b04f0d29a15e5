/*
 * Keeps pairs of a unit and an argument in two parallel arrays that share one index, so Add writes
 * both slots at position size and each getter reads the same position.
 */
using System;

public class ArgumentList<U, A>
{
    private U[] unit;
    private A[] argument;
    private int size;

    public ArgumentList()
    {
        unit = new U[2];
        argument = new A[2];
    }

    public void Add(U unit, A argument)
    {
        // When full, both arrays grow by exactly one slot; capacity starts at two, so the third
        // Add resizes each array to three.
        if (size >= this.unit.Length)
        {
            Array.Resize(ref this.unit, size + 1);
            Array.Resize(ref this.argument, size + 1);
        }

        this.unit[size] = unit;
        this.argument[size] = argument;
        
        size++;
    }

    public A getArgument(int index)
    {
        if (index >= size)
        {
            throw new Exception("index out of range");
        }

        return argument[index];
    }

    public U getUnit(int index)
    {
        if (index >= size)
        {
            throw new Exception("index out of range");
        }

        return unit[index];
    }

    public int Count
    {
        get { return this.size; }
    }
}
