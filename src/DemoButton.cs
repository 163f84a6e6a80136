/*
 * Turns a completed mouse press and release on this collider into a Click event.
 */
using UnityEngine;

public class DemoButton: MonoBehaviour
{
    public event System.EventHandler Click;

    public void OnMouseUpAsButton()
    {
        if (Click != null)
            Click(this, System.EventArgs.Empty);
    }
}
