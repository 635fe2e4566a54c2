// Stand-in for the mesh explosion effect (a renderer effect): Explode() records the explosion in the
// log and does nothing else.
using UnityEngine;

public class MeshExploder : MonoBehaviour
{
    public void Explode() => Engine.Log($"Explosion: {name} at {transform.position}");
}
