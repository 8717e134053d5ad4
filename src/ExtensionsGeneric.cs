/*
 * Generic helpers that find MonoBehaviour components of type T in a GameObject's children or
 * ancestors, plus a list append.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class ExtensionsGeneric<T> where T : MonoBehaviour
{

    /// <summary>
    /// Depth-first, collecting T from descendants only, never from go itself; a component already
    /// in lista is skipped.
    /// </summary>
    public static void AddChilds(List<T> lista, GameObject go, bool recurency = true)
    {
        foreach (Transform child in go.transform)
        {
            var x = child.gameObject.GetComponent<T>();
            if (x != null && !lista.Contains(x))
            {
                lista.Add(x);
            }
            if (recurency)
                AddChilds(lista, child.gameObject, true);
        }
    }

    /// <summary>
    /// Returns the first direct child, in child order, that has a T; null if none does.
    /// </summary>
    public static T GetChild(GameObject go)
    {
        foreach (Transform child in go.transform)
        {
            var x = child.gameObject.GetComponent<T>();
            if (x != null)
            {
                return x;
            }
            GetChild(child.gameObject);
        }
        return null;
    }

    /// <summary>
    /// Starts at the parent, so go itself is not checked, and returns the nearest ancestor's T or
    /// null.
    /// </summary>
    static public T TypeIsInParentTree(GameObject go)
    {
        var r = default(T);
        if (go.transform.parent != null)
        {
            T m = go.transform.parent.gameObject.GetComponent<T>();
            if (m != null)
            {
                return m;
            }
            else
            {
                r = TypeIsInParentTree(go.transform.parent.gameObject);
                return r;
            }
        }
        else
        {
            return r;
        }
    }

    /// <summary>
    /// Appends into listaA in place, keeping duplicates, and returns that same list.
    /// </summary>
    static public List<T> AddRangeACH(List<T> listaA, List<T> listaB)
    {
        foreach (T objectB in listaB)
        {
            listaA.Add(objectB);
        }
        return listaA;
    }
}
