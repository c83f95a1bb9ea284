/*
 * Keeps this object at a fixed offset, position, from the GameObject named Ball, which Awake finds
 * once and Update follows every frame.
 */
using System;

[Serializable]
public class BlobShadowController : UnityEngine.MonoBehaviour
{
    public UnityEngine.Vector3 position;
    private UnityEngine.GameObject target;

    public virtual void Awake()
    {
        target = UnityEngine.GameObject.Find("Ball");
    }

    public virtual void Update()
    {
        transform.position = target.transform.position + position;
    }
}
