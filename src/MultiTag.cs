using UnityEngine;

/// <summary>
/// Gives an object several tags.
/// </summary>
public class MultiTag : MonoBehaviour
{
    public Tags[] tags;
}
