using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// On the terrain: keeps the objects touching it and how many contact points each has.
/// </summary>
public class AGXCollisionWithTerrain : MonoBehaviour
{
    // True while an object touches the terrain at two or more points.
    public bool inContact => contactsByObject.Values.Any(count => count >= 2);

    private Dictionary<GameObject, int> contactsByObject = new Dictionary<GameObject, int>();

    public bool ListHasTag(string tag)
    {
        return contactsByObject.Keys.Any(touching => touching.tag == tag);
    }

    private void OnCollisionEnter(Collision collision)
    {
        contactsByObject[collision.gameObject] = collision.contacts.Length;
    }

    private void OnCollisionExit(Collision collision)
    {
        contactsByObject.Remove(collision.gameObject);
    }
}
