/*
 * An empty component; Start and Update do nothing.
 */
using UnityEngine;

public class example : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
