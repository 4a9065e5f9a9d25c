/*
 * An empty component; Start and Update do nothing.
 */
using UnityEngine;

public class example2 : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
