/*
 * Raises TouchBeganEvent once in each frame in which the primary mouse button goes down, if anyone
 * has subscribed.
 */
using System;
using UnityEngine;

public class TouchController : MonoBehaviour
{
    public event EventHandler TouchBeganEvent;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0) && TouchBeganEvent != null)
        {
            TouchBeganEvent(this, EventArgs.Empty);
        }
    }
}
