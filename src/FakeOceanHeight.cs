/*
 * Bobs the object's height on a sine of game time, between startRange and endRange.
 */
using System;
using UnityEngine;

[Serializable]
public class FakeOceanHeight : MonoBehaviour
{
    public float startRange;
    public float endRange;
    public float oscilationRange;
    public float oscilationOffset;
    public FakeOceanHeight()
    {
        startRange = -1f;
        endRange = 1.5f;
        // With the defaults, the range is 1.25 and the offset 0.25, so y swings from -1 to 1.5
        // over about 6.28 seconds. Both values are derived only here.
        oscilationRange = (endRange - startRange) / 2f;
        oscilationOffset = oscilationRange + startRange;
    }

    public virtual void Start()
    {
    }

    public virtual void FixedUpdate()
    {
        float height = oscilationOffset + Mathf.Sin(Time.time) * oscilationRange;
        Vector3 position = transform.position;
        position.y = height;
        transform.position = position;
    }

    public virtual void Main()
    {
    }
}
