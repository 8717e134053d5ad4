/*
 * Static helpers for Unity scenes: recursive transform searches and copies, 2D turning toward a
 * point, fitting one object into another's bounds, string trimming and wrapping, easing curves,
 * screen-to-world conversion, random and quasi-random placement inside a rectangle, and a
 * name-keyed cache of loaded resources. The methods share no state. The fit methods all use
 * CalculateBounds or a Collider2D. LoadDir, UnloadDir and GetByKey must all use the same
 * dictionary, because they key it by the hash of each object's name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Extensions
{
    /// <summary>
    /// Depth-first and pre-order: target itself is tested first, then each child's whole subtree in
    /// child order, so the first match in that order wins. Returns null when nothing in the
    /// hierarchy has the name.
    /// </summary>
    public static Transform Search(this Transform target, string name)
    {
        if (target.name == name)
            return target;

        for (int i = 0; i < target.childCount; ++i)
        {
            var result = Search(target.GetChild(i), name);
            if (result != null)
                return result;
        }
        return null;
    }

    /// <summary>
    /// Copies world position and rotation but local scale, so the result only looks the same when
    /// both parents have the same scale.
    /// </summary>
    public static void SetTransform(this GameObject o, Transform t)
    {
        o.transform.position = t.position;
        o.transform.rotation = t.rotation;
        o.transform.localScale = t.localScale;
    }

    public static void SetTransform(this Transform t1, Transform t2)
    {
        t1.position = t2.position;
        t1.rotation = t2.rotation;
        t1.localScale = t2.localScale;
    }

    /// <summary>
    /// Adds world position and local scale component-wise and leaves rotation alone; MinusTransform
    /// below undoes it.
    /// </summary>
    public static void PlusTransform(this Transform t1, Transform t2)
    {
        t1.position += t2.position;
        t1.localScale += t2.localScale;
    }

    public static void MinusTransform(this Transform t1, Transform t2)
    {
        t1.position -= t2.position;
        t1.localScale -= t2.localScale;
    }

    /// <summary>
    /// A zero local scale collapses the object and everything under it; the rotation becomes the
    /// identity.
    /// </summary>
    public static void TransformZero(this Transform t1)
    {
        t1.position = Vector3.zero;
        t1.rotation = Quaternion.Euler(Vector3.zero);
        t1.localScale = Vector3.zero;
    }

    /// <summary>
    /// Rotates about z so the object's local down axis (−y) faces the target, which is why 90° is
    /// added to the vector's angle. For a target straight above, Atan2 gives 90°, so the goal is z
    /// = 180°.
    /// </summary>
    public static void LookAt2D(GameObject o, Transform target, float maxTurnSpeed)
    {
        Vector3 targetPos = target.position - o.transform.position;
        float angle = Mathf.Atan2(targetPos.y, targetPos.x) * Mathf.Rad2Deg;
        Quaternion q = Quaternion.Euler(new Vector3(0f, 0f, angle + 90f));
        // maxTurnSpeed is a per-call fraction of the remaining turn, not a rate: SmoothStep clamps
        // it to 0..1 and eases it, so 1 snaps at once and 0.5 covers half the gap.
        o.transform.rotation = Quaternion.Slerp(o.transform.rotation, q, Mathf.SmoothStep(0.0f, 1.0f, maxTurnSpeed));
    }

    public static void LookAt2D(GameObject o, Vector3 target, float maxTurnSpeed)
    {
        Vector3 targetPos = target - o.transform.position;
        float angle = Mathf.Atan2(targetPos.y, targetPos.x) * Mathf.Rad2Deg;
        Quaternion q = Quaternion.Euler(new Vector3(0f, 0f, angle + 90f));
        o.transform.rotation = Quaternion.Slerp(o.transform.rotation, q, Mathf.SmoothStep(0.0f, 1.0f, maxTurnSpeed));
    }

    /// <summary>
    /// Unlike LookAt2D, it subtracts 90°, so local up (+y) points along dir, and maxTurnSpeed goes
    /// to Slerp without easing. For dir (0,1) the goal is z = 0°.
    /// </summary>
    public static void LookRotation2D(GameObject o, Vector3 dir, float maxTurnSpeed)
    {
        float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        Quaternion q = Quaternion.Euler(new Vector3(0f, 0f, angle - 90f));
        o.transform.rotation = Quaternion.Slerp(o.transform.rotation, q, maxTurnSpeed);
    }

    /// <summary>
    /// Keeps only the part of v2 along the transform's local y axis. With the transform turned 90°
    /// about z, v2 (−3,2) becomes local (2,3), then (0,3), and then world (−3,0).
    /// </summary>
    public static Vector2 ForwardOnly(Transform t, Vector2 v2)
    {
        var localForward = t.InverseTransformDirection(v2);
        var forwardDirection = new Vector2(0, localForward.y);
        return t.TransformDirection(forwardDirection);
    }

    /// <summary>
    /// Same as ForwardOnly but keeps the part along local x.
    /// </summary>
    public static Vector2 RightOnly(Transform t, Vector2 v2)
    {
        var localForward = t.InverseTransformDirection(v2);
        var forwardDirection = new Vector2(localForward.x, 0);
        return t.TransformDirection(forwardDirection);
    }

    /// <summary>
    /// Rotates counter-clockwise about z, for example (1,0) by 90 gives (0,1); z is dropped when
    /// the result becomes a Vector2.
    /// </summary>
    public static Vector2 Rotate(Vector2 v, float degrees)
    {
        return Quaternion.Euler(0, 0, degrees) * v;
    }

    /// <summary>
    /// The tick count digits are followed directly by the instance ID digits, with no separator.
    /// </summary>
    public static string GetUniqueIdentifier(GameObject o)
    {
        string name = string.Empty;
        name += DateTime.Now.Ticks;
        name += o.GetInstanceID();
        return name;
    }

    /// <summary>
    /// Walks the whole hierarchy below gameObject. On each object it sets enabled on the one
    /// Collider2D that GetComponent returns.
    /// </summary>
    public static void Colliders2DSetActive(GameObject gameObject, bool czy)
    {
        if (gameObject.GetComponent<Collider2D>())
        {
            gameObject.GetComponent<Collider2D>().enabled = czy;
        }
        foreach (Transform child in gameObject.transform)
        {
            Colliders2DSetActive(child.gameObject, czy);
        }
    }

    /// <summary>
    /// Gives go a uniform local scale so that its sprite bounds fit inside fit's sprite bounds
    /// without changing its aspect ratio, then lines up the two centres. Both objects are measured
    /// at unit local scale, so the ratio can be used as a local scale directly.
    /// </summary>
    public static void Fit(GameObject go, GameObject fit, Transform transformRef = null)
    {
        Vector3 goSize = go.transform.localScale;
        go.transform.localScale = Vector3.one;
        Vector3 size = fit.transform.localScale;
        fit.transform.localScale = Vector3.one;
        Bounds b1 = CalculateBounds(go);
        Bounds b2 = CalculateBounds(fit);
        // CalculateBounds returns zero extents when an object has no SpriteRenderer. Both scales
        // are put back before returning so that a failed fit leaves the scene unchanged.
        if (b1.extents == Vector3.zero || b2.extents == Vector3.zero)
        {
            Debug.LogError("Bounds " + go.name + " lub " + fit.name + " wynosi zero", go);
            go.transform.localScale = goSize;
            fit.transform.localScale = size;
            return;
        }
        // The smaller ratio keeps go inside on both axes. With go extents (2,1) and fit extents
        // (4,4), Xratio is 2 and Yratio is 4, so the scale is 2.
        float Xratio = b2.extents.x / b1.extents.x;
        float Yratio = b2.extents.y / b1.extents.y;
        float ratio = 0f;
        if (Xratio < Yratio)
        {
            ratio = Xratio;
        }
        else
        {
            ratio = Yratio;
        }
        if (transformRef == null)
        {
            // Without transformRef, go keeps the new scale and is moved so its bounds centre sits
            // on fit's centre. fit's scale is put back.
            go.transform.localScale = new Vector3(ratio, ratio, ratio);
            b1 = CalculateBounds(go);
            go.transform.position = b2.center + go.transform.position - b1.center;
            fit.transform.localScale = size;
        }
        else
        {
            // With transformRef set, the scale and the centring move go to transformRef, and go
            // gets its own scale back. go is scaled briefly only so that its bounds offset can be
            // measured at the new size.
            transformRef.localScale = new Vector3(ratio, ratio, ratio);
            go.transform.localScale = new Vector3(ratio, ratio, ratio);
            b1 = CalculateBounds(go);
            transformRef.position = b2.center + go.transform.position - b1.center;
            go.transform.localScale = goSize;
            fit.transform.localScale = size;
        }
    }

    /// <summary>
    /// Does the same as Fit, but measures go by its Collider2D at unit scale against bounds b2,
    /// which are given in world space. go must have a Collider2D, and b2's scale is never touched.
    /// </summary>
    public static void FitByCollider(GameObject go, Bounds b2, Transform transformRef = null)
    {
        Vector3 goSize = go.transform.localScale;
        go.transform.localScale = Vector3.one;
        Collider2D coll = go.GetComponent<Collider2D>();
        Bounds b1 = coll.bounds;
        if (b1.extents == Vector3.zero )
        {
            Debug.LogError("Bounds " + go.name + " wynosi zero", go);
            go.transform.localScale = goSize;
            return;
        }
        if (b2.extents == Vector3.zero)
        {
            Debug.LogError("Zadany Bounds wynosi zero", go);
            go.transform.localScale = goSize;
            return;
        }
        float Xratio = b2.extents.x / b1.extents.x;
        float Yratio = b2.extents.y / b1.extents.y;
        float ratio = 0f;
        if (Xratio < Yratio)
        {
            ratio = Xratio;
        }
        else
        {
            ratio = Yratio;
        }
        if (transformRef == null)
        {
            go.transform.localScale = new Vector3(ratio, ratio, ratio);
            b1 = coll.bounds;
            go.transform.position = b2.center + go.transform.position - b1.center;
        }
        else
        {
            transformRef.localScale = new Vector3(ratio, ratio, ratio);
            go.transform.localScale = new Vector3(ratio, ratio, ratio);
            b1 = coll.bounds;
            transformRef.position = b2.center + go.transform.position - b1.center;
            go.transform.localScale = goSize;
        }
    }

    /// <summary>
    /// Computes the uniform scale that FitByCollider would apply, but returns it instead of
    /// applying it. go's scale and position stay as they were. Returns Vector3.zero when either
    /// bounds is zero.
    /// </summary>
    public static Vector3 ScaleToFitByCollider(GameObject go, Bounds b2)
    {
        Vector3 goSize = go.transform.localScale;
        go.transform.localScale = Vector3.one;
        Collider2D coll = go.GetComponent<Collider2D>();
        Bounds b1 = coll.bounds;
        if (b1.extents == Vector3.zero)
        {
            Debug.LogError("Bounds " + go.name + " wynosi zero", go);
            go.transform.localScale = goSize;
            return Vector3.zero;
        }
        if (b2.extents == Vector3.zero)
        {
            Debug.LogError("Zadany Bounds wynosi zero", go);
            go.transform.localScale = goSize;
            return Vector3.zero;
        }
        float Xratio = b2.extents.x / b1.extents.x;
        float Yratio = b2.extents.y / b1.extents.y;
        float ratio = 0f;
        if (Xratio < Yratio)
        {
            ratio = Xratio;
        }
        else
        {
            ratio = Yratio;
        }
        go.transform.localScale = goSize;
        return  new Vector3(ratio, ratio, ratio);
    }

    /// <summary>
    /// Merges the bounds of every SpriteRenderer on go and its children, and returns zero-size
    /// bounds at the origin when there are none.
    /// </summary>
    public static Bounds CalculateBounds(GameObject go)
    {
        Bounds b = new Bounds(Vector3.zero, Vector3.zero);
        SpriteRenderer[] rList = go.GetComponentsInChildren<SpriteRenderer>();
        foreach(SpriteRenderer r in rList)
        {
            // The zero-size starting value must not be encapsulated, because that would pull the
            // origin into the result. The first renderer replaces it instead, as does any later
            // one while the bounds are still zero.
            if(b.extents == Vector3.zero )
            {
                b = r.bounds;
            }
            else
            {
                b.Encapsulate(r.bounds);
            }
        }
        return b;
    }

    /// <summary>
    /// Strings shorter than capacity are returned as they are, and one of equal length is cut.
    /// capacity must be at least 3, or Substring throws. "hello big world" with capacity 10 becomes
    /// "hello b", then "hello...".
    /// </summary>
    public static string FitString(this string str, int capacity)
    {
        if (str == null)
        {
            return string.Empty;
        }
        if (str.Length < capacity)
        {
            return str;
        }
        string truncated = str.Substring(0, capacity - 3);
        if (truncated.Contains(" "))
        {
            // Cuts back to the last space so that no word is split. With no space, the cut stays
            // at capacity − 3 characters.
            truncated = truncated.Substring(0, truncated.LastIndexOf(' '));
        }
        return truncated + "...";
    }

    /// <summary>
    /// Wraps text into lines at spaces, each at most maxLength characters, and keeps only the first
    /// maxLines. Every kept line ends with "\n", the last one too. "aa bb cc" with maxLength 4
    /// gives "aa\nbb\ncc\n".
    /// </summary>
    public static string BreakString(this string text, int maxLength, int maxLines)
    {
        if (text == null || text.Length == 0)
            return string.Empty;
        var strings = new List<string>();
        var index = 0;
        while (index + maxLength < text.Length)
        {
            // Searches backward from index + maxLength for the last space that still gives a short
            // enough piece.
            var last = text.LastIndexOf(" ", index + maxLength);
            // No space inside the window means a word is longer than maxLength, so the text is
            // returned whole, without newlines.
            if (last < index)
            {
                Debug.LogWarning(text + " Unable to break into strings of no more than " + maxLength, null);
                return text;
            }
            strings.Add(text.Substring(index, last - index));
            index = last + 1;
        }
        strings.Add(text.Substring(index));
        string ret = string.Empty;
        // Lines past maxLines are dropped, and a maxLines of zero or less gives an empty string.
        int iter = maxLines;
        if(strings.Count < maxLines)
        {
            iter = strings.Count;
        }
        for(int i = 0; i < iter; ++i)
        {
            ret += strings[i] + "\n";
        }
        return ret;
    }

    /// <summary>
    /// Cubic ease 3x² − 2x³ after x is mapped to 0..1 between the edges; at the midpoint it gives
    /// 0.5 and its slope is zero at both ends.
    /// </summary>
    public static float SmoothStep( float edge0, float edge1, float x)
    {
        x = Mathf.Clamp((x - edge0) / (edge1 - edge0), 0.0f, 1.0f);
        return x * x * (3 - 2 * x);
    }

    /// <summary>
    /// Quintic ease 6x⁵ − 15x⁴ + 10x³, whose first and second derivatives are zero at both ends.
    /// </summary>
    public static float SmoothStep2(float edge0, float edge1, float x)
    {
        x = Mathf.Clamp((x - edge0) / (edge1 - edge0), 0.0f, 1.0f);
        return x * x * x * (x * (x * 6 - 15) + 10);
    }

    /// <summary>
    /// Only null maps to 0; any other text that is not an integer makes int.Parse throw.
    /// </summary>
    public static int ParseInt(string s)
    {
        if(s == null)
        {
            return 0;
        }
        return int.Parse(s);
    }

    /// <summary>
    /// Converts a screen pixel position into a world offset from the screen centre, using
    /// Camera.main.
    /// </summary>
    public static Vector3 ScreenVectorToWorld(this Vector2 v, float distance)
    {
        float frustumHeight;
        if (Camera.main.orthographic == true)
        {
            // orthographicSize and tan(fov/2)·distance are both half the view height at that
            // distance.
            frustumHeight = Camera.main.orthographicSize;
        }
        else
        {
            frustumHeight = Mathf.Tan(Camera.main.fieldOfView * 0.5f * Mathf.Deg2Rad) * distance;
        }
        float frustumWidth = frustumHeight * Camera.main.aspect;
        // A pixel at the screen centre gives 0. With a half height of 5, an aspect of 2 and a
        // screen width of 1000, x = 1000 gives 10 · 0.5 = 5.
        return new Vector3(frustumWidth * (v.x / Screen.width - 0.5f), frustumHeight * (v.y / Screen.height - 0.5f), 0);
    }

    /// <summary>
    /// Only the hours component of TimeSpan is shown, so whole days are dropped: 3725 gives "01H
    /// 02M 05S", and 90000 gives "01H 00M 00S".
    /// </summary>
    public static string Seconds2String(float secs)
    {
        TimeSpan time = TimeSpan.FromSeconds(secs);
        return string.Format("{0:D2}H {1:D2}M {2:D2}S", time.Hours, time.Minutes, time.Seconds);
    }

    /// <summary>
    /// Finds the world x of the screen's left edge at the object's depth, then moves the object so
    /// its Collider2D half-width sits inside that edge. Returns the edge x.
    /// </summary>
    public static float AnchorToLeft(this GameObject o)
    {
        float distance = Mathf.Abs(Camera.main.transform.position.z - o.transform.position.z);

        Vector3 worldLeft = Camera.main.ScreenToWorldPoint(new Vector3(0,0, distance));
        float width = o.GetComponent<Collider2D>().bounds.extents.x;

        o.transform.position = new Vector3(worldLeft.x + width, o.transform.position.y, o.transform.position.z);
        return worldLeft.x;
    }

    /// <summary>
    /// Mirrors AnchorToLeft, using the screen's right edge.
    /// </summary>
    public static float AnchorToRight(this GameObject o)
    {
        float distance = Mathf.Abs(Camera.main.transform.position.z - o.transform.position.z);

        Vector3 worldLeft = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, distance));
        float width = o.GetComponent<Collider2D>().bounds.extents.x;

        o.transform.position = new Vector3(worldLeft.x - width, o.transform.position.y, o.transform.position.z);
        return worldLeft.x;
    }

    /// <summary>
    /// Places the objects at quasi-random points in rect, with x from Halton base 2 and y from base
    /// 3, which spreads them more evenly than random picks. Indices start at 20 to skip the first
    /// terms. It sets local position and keeps z.
    /// </summary>
    public static void DistributeHalton(Rect rect, List<GameObject> objects)
    {
        int HB1 = 2;
        int HB2 = 3;

        int offset = 0;
        int index = 0;
        foreach (GameObject go in objects)
        {
            go.transform.localPosition = new Vector3(Mathf.Lerp(rect.x, rect.x + rect.width,
                Extensions.HaltonSequence(20 + index + offset, HB1)),
                Mathf.Lerp(rect.y, rect.y + rect.height,
                Extensions.HaltonSequence(20 + index + offset, HB2)), go.transform.localPosition.z);
            index++;
        }
    }

    /// <summary>
    /// Reverses index's digits in haltonBase behind the radix point, giving a value in [0,1). Index
    /// 20 gives 0.15625 in base 2 and 20/27 in base 3; index 0 gives 0.
    /// </summary>
    public static float HaltonSequence(int index, int haltonBase)
    {
        float r = 0.0f;
        float f = 1.0f / haltonBase;
        int i = index;
        while (i > 0)
        {
            r = r + f * (i % haltonBase);
            i = (int)(Mathf.Floor((float)i / haltonBase));
            f = f / haltonBase;
        }
        return r;
    }

    /// <summary>
    /// A grid cell; CheckIfUnique compares it by coordinates against every cell already taken.
    /// </summary>
    private class GridNode
    {
        int x;
        int y;

        public GridNode(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public bool CheckIfUnique(List<GridNode> nodes)
        {
            foreach (GridNode n in nodes)
            {
                if (x == n.x && y == n.y)
                {
                    return false;
                }
            }
            return true;
        }
    }


    /// <summary>
    /// Puts each object in its own random cell of an X by Y lattice spanning rect, corners
    /// included, and then jitters it.
    /// </summary>
    public static void DistributeGrid(Rect rect, List<GameObject> objects, int X, int Y, float variance)
    {

        List<GridNode> nodes = new List<GridNode>();


        // X and Y must be at least 2, otherwise the step divides by zero.
        float Xstep = (rect.width) / (X - 1);
        float Ystep = (rect.height) / (Y - 1);

        foreach (GameObject go in objects)
        {
            GridNode n;
            int x, y;
            // Draws again until the cell is free, so there must be no more objects than X·Y or the
            // loop never ends.
            do
            {
                x = UnityEngine.Random.Range(0, X);
                y = UnityEngine.Random.Range(0, Y);
                n = new GridNode(x, y);
            } while (!n.CheckIfUnique(nodes));
            nodes.Add(n);
            go.transform.localPosition = new Vector3(rect.x + Xstep * x,
                                                     rect.y + Ystep * y,
                                                     go.transform.localPosition.z);
            // Translate moves along the object's own axes, so a rotated object is jittered along
            // its rotated axes.
            go.transform.Translate(UnityEngine.Random.Range(-variance, variance),
                                    UnityEngine.Random.Range(-variance, variance),
                                    0f);
        }
    }

    /// <summary>
    /// Builds the rect from the collider's offset and size: size (4,2) with offset (1,0) gives
    /// Rect(−1,−1,4,2).
    /// </summary>
    public static void DistributeGrid(this BoxCollider2D coll, List<GameObject> objects, int X, int Y, float variance)
    {
        Vector3 size = coll.size * 0.5f;
        float dx1 = coll.offset.x - size.x;
        float dy1 = coll.offset.y - size.y;
        float dx2 = 2 * size.x;
        float dy2 = 2 * size.y;


        Debug.DrawLine(new Vector3(dx1, dy1, 0f), new Vector3(dx2, dy2, 0f), Color.red);
        DistributeGrid(new Rect(dx1, dy1, dx2, dy2), objects, X, Y, variance);
    }

    /// <summary>
    /// Keys each loaded asset by the hash of its name. When names repeat, the first asset kept
    /// wins, and a single message is logged however many repeats there were.
    /// </summary>
    public static void LoadDir(Dictionary<int, UnityEngine.Object> objectList, String pPath, System.Type systemTypeInstance)
    {
        UnityEngine.Object[] hObjects = Resources.LoadAll(pPath, systemTypeInstance);
        bool alreadyExist = false;
        foreach (UnityEngine.Object hObject in hObjects)
        {
            int key = hObject.name.GetHashCode();
            if (!objectList.ContainsKey(key))
            {
                objectList.Add(key, hObject);
            }
            else
            {
                alreadyExist = true;
            }
        }
        if (alreadyExist)
        {
            Debug.Log("Nastapila proba zaladowania obiektu ktory juz jest w zaladowany");
        }
    }

    /// <summary>
    /// Loads the directory again only to get the same names, then removes their keys and unloads
    /// each asset.
    /// </summary>
    public static void UnloadDir(Dictionary<int, UnityEngine.Object> objectList, String pPath, System.Type systemTypeInstance)
    {
        UnityEngine.Object[] hObjects = Resources.LoadAll(pPath, systemTypeInstance);
        foreach (UnityEngine.Object hObject in hObjects)
        {
            objectList.Remove(hObject.name.GetHashCode());
            Resources.UnloadAsset(hObject);
        }
    }

    /// <summary>
    /// Looks up by the same name hash that LoadDir uses; logs a warning and returns null when
    /// nothing is found.
    /// </summary>
    public static UnityEngine.Object GetByKey(this Dictionary<int, UnityEngine.Object> objectList, String objName)
    {
        UnityEngine.Object hUnityObject;
        if (objectList.TryGetValue(objName.GetHashCode(), out hUnityObject))
        {
            return hUnityObject;
        }
        Debug.LogWarning(objName + " - Object not found");
        return null;
    }

    /// <summary>
    /// Wraps to min once max is passed: 3 with max 3 gives 0, and 1 gives 2. A value below min is
    /// simply incremented.
    /// </summary>
    public static int Increment(this int val, int max, int min = 0)
    {
        val++;
        if (val > max)
        {
            val = min;
        }
        return val;
    }
}
