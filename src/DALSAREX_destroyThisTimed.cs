using System;
using UnityEngine;

[Serializable]
public class DALSAREX_destroyThisTimed : MonoBehaviour
{
    /// <summary>
    /// Seconds from Start until the object is destroyed. A prefab can set it.
    /// </summary>
    public float destroyTime;
    /// <summary>
    /// Default lifetime is five seconds.
    /// </summary>
    public DALSAREX_destroyThisTimed() => destroyTime = 5;
    /// <summary>
    /// Countdown begins at Start, not when the object spawns.
    /// </summary>
    public virtual void Start() => Destroy(gameObject, destroyTime);
    public virtual void Main() { }
}
