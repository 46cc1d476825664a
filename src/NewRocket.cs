/*
 * Empty behaviour whose Start and Update do nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class NewRocket : MonoBehaviour
{
    public virtual void Start()
    {
    }
    
    public virtual void Update()
    {
    }
}
