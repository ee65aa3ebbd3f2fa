/*
 * Links a GameObject to a batch slot so the slot can follow the object's own Transform. Grabbers
 * with `_autoUpdateTransform` enabled join a static list when they start. The first one to join
 * hooks StaticAnimate into the renderer's PrepareForDraw event, and the last one destroyed unhooks
 * it, so a single handler refreshes every listed grabber before drawing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class BatchHookGrabber : MonoBehaviour
{
    [SerializeField]
    private bool _autoUpdateTransform;
    
    private BatchHandle _handle;
    
    public static BatchHookGrabber GetFor(Component component)
    {
        var grabber = component.GetComponent<BatchHookGrabber>();
        // Reuses an existing grabber on the GameObject so a second one is never added.
        return grabber != null ? grabber : component.gameObject.AddComponent<BatchHookGrabber>();
    }

    private void Start()
    {
        if (_autoUpdateTransform)
        {
            AutoUpdate.Add(this);
            if (AutoUpdate.Count == 1)
            {
                InstancedRenderer.Instance.PrepareForDraw += StaticAnimate;
            }
        }
    }

    void OnDestroy()
    {
        if (_autoUpdateTransform)
        {
            AutoUpdate.Remove(this);
            // Checks that the renderer instance still exists, because it may already be gone
            // during teardown.
            if (AutoUpdate.Count == 0 && InstancedRenderer.Instance != null)
            {
                InstancedRenderer.Instance.PrepareForDraw -= StaticAnimate;
            }
        }
    }

    static List<BatchHookGrabber> AutoUpdate = new();
    static void StaticAnimate()
    {
        foreach (var item in AutoUpdate)
        {
            item.UpdateTransform();
        }
    }

    public void SetHandle(BatchHandle handle)
    {
        _handle = handle;
    }

    public void UpdateTransform()
    {
        // Before SetHandle is called, updates do nothing.
        if (_handle == null)
        {
            return;
        }

        // Builds the buffer entry from this GameObject's own Transform, not from a parent.
        var bufferTransform = new Batch.BufferTransform(transform);
        _handle.Batch.SetTransform(_handle.Id, bufferTransform);
    }
}
