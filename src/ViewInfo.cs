/*
 * Holds a view path with its creation callback, plus a list used as a stack whose top is index 0.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;

public class ViewInfo
{
    public string Path;
    System.Action createMethod;
    public ViewInfo(string path, System.Action create)
    {
        Path = path;
        createMethod = create;
    }

    public void GetInstance()
    {
        if (createMethod != null)
        {
            createMethod();
        }
    }
}
public class StackList<T> : List<T>
{
    public void Push(T obj)
    {
        Insert(0, obj);
    }

    public T Peek()
    {
        // The list indexer throws on an empty list, so Peek and Pop need at least one item.
        return this[0];
    }

    public T Pop()
    {
        T t = this[0];
        RemoveAt(0);
        return t;
    }
}
